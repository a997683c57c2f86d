namespace Dashboard.UiItem.Ui0061.Data
{
    /// <summary>
    /// Programable Button/Keyの位置区分
    /// </summary>
    /// <remarks>
    /// PlaceType in GMEV_00005#B2_[Sw165_Prog_Button_CustomizationTool]_I/F定義書_v1.1.pdf
    /// </remarks>
    public enum PlaceType
    {
        /// <summary>
        /// 未使用
        /// </summary>
        NotAvailable = 0,

        /// <summary>
        /// 左端、左下一つだけ付く
        /// </summary>
        Type1 = 1,

        /// <summary>
        /// 取扱説明書の右図Type2Aの点線枠内に付く
        /// </summary>
        Type2 = 2,

        /// <summary>
        /// 取扱説明書の右図Type2Aの実線枠内に付く
        /// </summary>
        Type3 = 3,

        /// <summary>
        /// 取扱説明書の右図Type3の点線枠内に付く
        /// </summary>
        Type4 = 4,

        /// <summary>
        /// 取扱説明書の右図Type3の実線枠内に付く
        /// </summary>
        Type5 = 5,

        /// <summary>
        /// 取扱説明書の右図Type4の実線枠内に付く
        /// </summary>
        Type6 = 6,
    }
}
