/*
 * Declares an empty view model class that carries no properties.
 */
namespace MileDor.ClientSide.Utilities.CommonDTOs
{
    public class FilterDateViewModel
    {
    }
}
