
/*
 * Screen data holding only a sort filter, initialised to SelectSort.STAR.
 */
namespace Assets.Common.Scripts.Datas.UIData
{
    public class FireUIData : BaseUIData
    {
        public FireUIData()
        {
            this.FilterData = new SortData(SelectSort.STAR, false);
        }

        public SortData FilterData { get; set; }
    }
}
