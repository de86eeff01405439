namespace CDAXmlCheckLib
{
    /// <summary>定数クラス</summary>
    public static class XmlCheckConstants
    {
        /// <summary>XmlCheckDLLのバージョン ※DLLを大幅に更新する度にインクリメントすること</summary>
        public static readonly int dllVersion = 1;

    }
}
