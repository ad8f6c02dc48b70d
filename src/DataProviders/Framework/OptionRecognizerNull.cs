/*
 * Recognizer that leaves every key and value as given and returns false.
 */
namespace Talrotro.Rtd.Framework
{
	public class OptionRecognizerNull : IOptionRecognizer
	{
		public bool Recongnize(ref string key, ref string value)
		{
			return false;
		}
	}
}
