/*
 * Sort keys for the share history: date, name or destination.
 */
namespace SnagitCommonDotNet.ShareHistory
{
    public enum SortingType
    {
        Date,
        Name,
        Destination
    }
}
