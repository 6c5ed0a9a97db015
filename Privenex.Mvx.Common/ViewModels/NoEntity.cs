/*
 * An empty marker type: ShowViewModel treats it like null and navigates without parameters.
 */
using Privenex.Common.Entities;

namespace Privenex.Mvx.Common.ViewModels
{
    public class NoEntity
    {

    }
}
