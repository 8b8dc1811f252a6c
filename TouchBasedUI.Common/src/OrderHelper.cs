using System.Collections.Generic;

namespace TouchBasedUI.Common
{
    /// <summary>
    /// The page orders offered for an N-up layout. The texts are the item ids of the
    /// "PageOrderCombo" control, which the language service localises.
    /// </summary>
    public class OrderHelper
    {
        public Dictionary<object, string> GetPageOrderStrings(ushort orientation, ushort nupCount)
        {
            var res = new Dictionary<object, string>();
            if (nupCount == (ushort)DevModeDef.NupCount.Pages2)
            {
                // Two pages stand side by side in portrait and one above the other in landscape.
                if (orientation == DevModeDef.DMORIENT_LANDSCAPE)
                {
                    res.Add((ushort)DevModeDef.NupOrder.OrderLRD, "Top to Bottom");
                    res.Add((ushort)DevModeDef.NupOrder.OrderLRU, "Bottom to Top");
                }
                else
                {
                    res.Add((ushort)DevModeDef.NupOrder.OrderLRD, "Left to Right");
                    res.Add((ushort)DevModeDef.NupOrder.OrderRLD, "Right to Left");
                }
                return res;
            }
            res.Add((ushort)DevModeDef.NupOrder.OrderLRD, "Right, then Down");
            res.Add((ushort)DevModeDef.NupOrder.OrderTBR, "Down, then Right");
            res.Add((ushort)DevModeDef.NupOrder.OrderRLD, "Left, then Down");
            res.Add((ushort)DevModeDef.NupOrder.OrderTBL, "Down, then Left");
            return res;
        }
    }
}
