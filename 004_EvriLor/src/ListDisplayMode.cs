namespace EvriLor
{
    /// <summary>활동화면 리스트 뷰의 표시 모드.</summary>
    public enum ListDisplayMode
    {
        Month,          // 달력에서 고른 달의 문서
        SearchResult    // 검색 결과
    }
}
