using System.Collections;

namespace EvriLor.Update.UpdateControl.Filter
{
    // 업데이트할 구성요소(IProductItemBase) 목록
    public class ProductListBase : ArrayList
    {
    }
}
