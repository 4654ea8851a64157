namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 升级状态（UpgradeStatus.Status）：8 为升级成功，5 及以上为结束状态
    /// </summary>
    public enum FirmwareUpgradeStatusType
    {
        /// <summary>
        /// The numbers are explicit to match the Status values received, so do not renumber or
        /// reorder them.
        /// </summary>
        UpgradeStatusTypeInject = 0,
        UpgradeStatusTypeQuery = 1,
        UpgradeStatusTypeDownload = 2,
        UpgradeStatusTypeTransfor = 3,
        UpgradeStatusTypeUpgrade = 4,
        UpgradeStatusTypeUpgradeError = 5,
        UpgradeStatusTypeUpgradeAlreadyNew = 6,
        UpgradeStatusTypeUpgradeHighVer = 7,
        UpgradeStatusTypeUpgradeSuccess = 8,
        UpgradeStatusTypeGetUpgradeProgressFail = 9,
        UpgradeStatusTypeFirmNoMatch = 10,
        UpgradeStatusTypeMultiTask = 11,
        UpgradeStatusTypeGetStatusOutTime = 12
    }

    /// <summary>
    /// 子项测试结果文字
    /// </summary>
    public enum TestItemStatus
    {
        /// <summary>
        /// The member names are used as result text, so renaming one changes the text shown.
        /// </summary>
        PASS,
        FAIL
    }
}
