/*
 * Declares a module's entry object: InitSelf takes the host's IDllPlatUI, and getters expose test
 * and device units as ITestUnit arrays and global handlers as IGlobalFunction.
 */
namespace VELNEVIO.ATSProject.TPS
{
    /// <summary>
    /// 主控制器
    /// </summary>
    public interface IMaster
    {
        bool InitSelf(IDllPlatUI aPlatformUI);
        bool DestorySelf();

        int GetTestUnitsCount();
        ITestUnit[] GetTestUnitsArray();
        IGlobalFunction[] GetGlobalUnitsArray();
        IGlobalFunction GetGlobalFunction();

        int GetDeviceUnitsCount();
        ITestUnit[] GetDeviceUnitsArray();

        string[] GetTestTreeArray();
        string[] GetIconTreeArray();
        int[] GetGroupArray();
        int GetDllVer();
        int GetDllType();
        bool Omnipotent(string aString, object aOP);
        int GetDllToDBVer();
        void SetLanguageType(int nLanType);
    }
}
