/*
 * Test board record with an id, a bar code and a boolean Result.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class TestBoardModel
    {
        /// <summary>
        /// UID
        /// </summary>
        public string Id { get; set; }

        public string BarCode { get; set; }

        public bool Result { get; set; }

    }
}
