namespace Talrotro.OfficeTools.Function.Metadata
{
    /// <summary>
    /// The optional arguments of the functions that request a dataset.
    /// </summary>
    public class FunctionMetadataDataset : FunctionMetadata
    {
        public FunctionMetadataDataset()
        {
            AddOption("InvertedLayout", typeof(bool));
            AddOption("Aggregate", typeof(bool));
        }
    }
}
