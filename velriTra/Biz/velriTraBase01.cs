/*
 * Passes the year and connection text to velriTra01.getSystemNo and returns its result unchanged.
 */
using velriTra.DAT;

namespace velriTra.Biz
{
    public class velriTraBase01
    {
        /// <summary>
        /// Get the program system number.
        /// </summary>
        public int getSystemNo(int tmpDefault_Year, string tmpConnectionTxt)
        {
            // A new instance is created on each call, so nothing is kept between calls.
            velriTra01 velriTra01 = new velriTra01();

            return velriTra01.getSystemNo(tmpDefault_Year, tmpConnectionTxt);
            
        }
    }
}
