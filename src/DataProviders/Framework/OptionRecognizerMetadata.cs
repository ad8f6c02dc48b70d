using Talrotro.OfficeTools.Function.Metadata;

namespace Talrotro.Rtd.Framework
{
	/// <summary>
	/// Used to convert an option spelled in "display notation" to one spelled
	/// in function metadata.  Returns true if key or value are changed.
	/// </summary>
	public class OptionRecognizerMetadata : IOptionRecognizer
	{
		private readonly FunctionMetadata functionMetadata;

		public OptionRecognizerMetadata(FunctionMetadata functionMetadata)
		{
			this.functionMetadata = functionMetadata;
		}

		/// <summary>
		/// Metadata failures are rethrown as OptionRecognizerException with the original kept as
		/// inner, so callers only need to catch one exception type.
		/// </summary>
		public bool Recongnize(ref string key, ref string value)
		{
			try
			{
				return functionMetadata.MapDisplayKeyValueToStandard(ref key, ref value);
			}
			catch (FunctionMetadataException ex)
			{
				throw new OptionRecognizerException("Underlying metadata exception", ex);
			}
		}
	}
}
