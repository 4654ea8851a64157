/*
 * Test board state extended with IsNeedUpdate, which the init and post-update version units check.
 */
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.Model;

public class UUTBoard : CBoard
{
    public bool IsNeedUpdate { get; set; } = true;

    public UUTBoard()
    {
    }
}
