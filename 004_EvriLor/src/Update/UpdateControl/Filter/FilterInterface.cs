using EvriLor.Update.UpdateControl.Protocol;

namespace EvriLor.Update.UpdateControl.Filter
{
    // 제품 XML 의 형식(버전)별 업데이트 엔진
    public interface FilterInterface
    {
        // 설치된 버전과 비교해 업데이트할 구성요소 목록을 만든다.
        UpdateServerResult Prepare(ProtocolBase protocol);
        ProductListBase GetProductList();
        bool GetSelfUpdate();
        bool GetOnlySelfUpdate();
    }
}
