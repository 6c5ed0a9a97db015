/*
 * Recognised text tied to the address index it fills; the index is fixed when the object is
 * constructed.
 */
namespace Taxi.Mobile.Abstractions.Models
{
    public class VoiceRecognitionResult
    {
        public string Value { get; set; }
        public int AddressIndex { get; private set; }

        public VoiceRecognitionResult(int addressIndex)
        {
            AddressIndex = addressIndex;
        }
    }
}
