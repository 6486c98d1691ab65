/*
 * A bar-graph point set that adds nothing beyond the base class.
 */
namespace Obrotro.Console.CommonControls.Graphs
{
    public class BarDataPoints : DataPoints
    {
    }
}
