/*
 * Creation and last-update timestamps for types that derive from this class.
 */
namespace MileDor.ClientSide.Utilities.CommonDTOs.Common
{
    public class BaseEntity
    {
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
