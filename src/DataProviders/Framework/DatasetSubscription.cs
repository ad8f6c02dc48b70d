using Talrotro.Util.Collections;

namespace Talrotro.Rtd.Framework.Subscription
{
	/// <summary>
	/// This subscription handles the subscription string for any dataset that requires results layout by security.
	/// </summary>
	public class DatasetSubscription : SubscriptionBase
	{
		static readonly IOptionRecognizer _optionRecognizer = new OptionRecognizerMetadata(new Talrotro.OfficeTools.Function.Metadata.FunctionMetadataDataset());

		//  optional parameters
		bool _invertedLayout;
		bool _aggregate;
		IReportReceiver _reportReceiver;

		public DatasetSubscription(IStringList args) : this(args, null)
		{ }

		public DatasetSubscription(IStringList args, object state) : this(args, state, null)
		{ }

		/// <summary>
		/// Arguments are positional: the security, then one field, then optional key/value options
		/// from index 2 onward.
		/// </summary>
		public DatasetSubscription(IStringList args, object state, IReportReceiver reportReceiver)
		{
			State = state;
			ReportReceiver = reportReceiver;

			// Too few arguments raise the error for the first one absent: none gives an invalid
			// security, one gives an invalid field.
			if (args.Count < 2) {
				switch(args.Count) {
					case 0: throw new RtdException.InvalidSecurity(null);
					case 1: throw new RtdException.InvalidField(null);
				}
			}

			Security = args[0];
			Fields.Add(args[1]);

			ParseOptionalArguments(new StringListSubset(args, 2));
		}

        #region Members
		/// <summary>
		/// Returns the requested field.
		/// </summary>
		public string Field {
            get {
				// Only one field is ever added, so this is always the constructor's second
				// argument.
				return Fields[0];
			}
        }

		/// <summary>
		/// Get the option to determine whether the result should be laid out with 
		/// securities returned as columns, defaulting to false.
		/// </summary>
		public bool InvertedLayout
		{
			get { return _invertedLayout; }
		}

		/// <summary>
		/// Get the option to determine whether the result should be aggregated after the underlying
		/// reference data service, defaulting to false.
		/// </summary>
		public bool Aggregate
		{
			get { return _aggregate; }
		}


        public IReportReceiver ReportReceiver
        {
            get { return _reportReceiver; }
            set  { _reportReceiver = value; }
        }
        #endregion

        #region Helpers
		private void ParseOptionalArguments(IStringList args)
		{
			foreach (var option in ParseOptionalArgs(args, _optionRecognizer)) {
				switch(option.Key) {
					// bool.Parse throws on any text other than true or false, so a bad option
					// value makes the constructor throw.
					case "InvertedLayout": _invertedLayout = bool.Parse(option.Value); break;
					case "Aggregate": _aggregate = bool.Parse(option.Value); break;
					// Unknown keys only trip the assertion in debug builds; release builds ignore
					// them.
					default: System.Diagnostics.Debug.Assert(false); break;
				}
			}
		}
		#endregion
	}

}
