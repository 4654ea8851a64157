/*
 * Mutable struct holding the six values AddSubItem also takes separately, in the same order; its
 * default has zero ints and null strings.
 */
namespace VELNEVIO.ATSProject.TPS
{
    /// <summary>
    /// 子项信息结构
    /// </summary>
    public struct SubItemModel
    {
        public int UnitID { get; set; }

        public string Name { get; set; }

        public int Result { get; set; }

        public string ResultDesc { get; set; }

        public string BarCode { get; set; }

        public int IsBoard { get; set; }
    } 
}
