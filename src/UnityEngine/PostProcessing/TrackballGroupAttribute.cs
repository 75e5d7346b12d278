/*
 * Property attribute with no data, used only as a marker on fields for a property drawer.
 */
namespace UnityEngine.PostProcessing
{
    public sealed class TrackballGroupAttribute : PropertyAttribute
    {
    }
}
