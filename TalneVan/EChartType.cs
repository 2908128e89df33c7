/*
 * Lists three chart styles, numbered zero to two in declared order.
 */
namespace TalneVan
{
    public enum EChartType
    {
        Bar,
        Column,
        LineSmoothed
    }
}
