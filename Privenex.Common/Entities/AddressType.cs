namespace Privenex.Common.Entities
{
    /// <summary>
    /// Where an address came from or what it names; only Address takes a house number.
    /// </summary>
    public enum AddressType
    {
        Address,
        Street,
        Locality,
        Suggested,
        Map
    }
}
