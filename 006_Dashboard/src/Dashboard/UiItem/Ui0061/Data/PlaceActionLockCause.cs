namespace Dashboard.UiItem.Ui0061.Data
{
    /// <summary>
    /// ProgramableButton/KeyのAction選択不可の理由
    /// </summary>
    public enum PlaceActionLockCause
    {
        /// <summary>
        /// 不可としない。
        /// </summary>
        NotLocked = 0,

        /// <summary>
        /// ConcealdModeとして登録されているため不可とする。
        /// </summary>
        LockedByConcealdMode = 1,

        /// <summary>
        /// BacklitKeyboardとして登録されているため不可とする。
        /// </summary>
        LockedByBacklitKeyboard = 2,
    }
}
