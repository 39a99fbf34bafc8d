/*
 * Runs the payee group service end to end on a fresh database file and prints each result. The
 * factory is registered under the System.Data.SqlClient name first, because the repository looks
 * its provider up by that name.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using SqlServerStandIn;
using velriTra.Domain.DTOs;
using velriTra.Service;

namespace velriTra.Example
{
    public static class Program
    {
        public static void Main()
        {
            // 調用端註冊SQL Server的provider(此處為stubs/的替代品)，並以資料表結構建立新資料庫
            DbProviderFactories.RegisterFactory("System.Data.SqlClient", SqlServerStandInFactory.Instance);
            string path = Path.Combine(Path.GetTempPath(), "velriTra-example.db");
            // File.Delete does nothing when the file is missing, so every run starts from a new
            // database.
            File.Delete(path);
            using (DbConnection connection = SqlServerStandInFactory.Instance.CreateConnection())
            {
                connection.ConnectionString = "Data Source=" + path;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                // The schema script is read from the build output folder and run as one command.
                command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "cysalinPayeeGroupData.sql"));
                command.ExecuteNonQuery();
            }
            cysalinPayeeGroupDataService service = ServiceFactory.GetcysalinPayeeGroupDataService("Data Source=" + path, "System.Data.SqlClient");

            Console.WriteLine("NewData: " + service.NewData(new List<cysalinPayeeGroupDataDTO>
            {
                Row("P001", "A", "G01"), Row("P002", "A", "G01"), Row("P003", "B", "G02"),
            }));
            Print("SelectAllData", service.SelectAllData());
            Int32 totalCount;
            // Returns page 0 of size 2 from the rows that match the search value G0; totalCount
            // receives the count of all matches, not just this page.
            Print("SelectDataWithSearchByPage", service.SelectDataWithSearchByPage(new Dictionary<string, string> { { "cysalinPayeeGroupNo", "G0" } }, 0, 2, out totalCount));
            Console.WriteLine("  total: " + totalCount);
            // A null payee number and kind match any value, so both G01 rows print: P001 and P002.
            Print("SelectDataByKeys", service.SelectDataByKeys(null, "G01", null));
            // The row keyed P002/G01/A is missing from the new list, so it is deleted and P004 is
            // inserted, leaving P001, P003 and P004.
            Console.WriteLine("EditData: " + service.EditData(new List<cysalinPayeeGroupDataDTO> { Row("P004", "A", "G01") }, "P002", "G01", "A"));
            Print("SelectAllData", service.SelectAllData());
            // Deletes P001 and P004, the two G01 rows of kind A, so it prints 2.
            Console.WriteLine("DeleteDataByKeys: " + service.DeleteDataByKeys(null, "G01", "A"));
            try
            {
                service.NewData(new List<cysalinPayeeGroupDataDTO> { Row("P005", "", "G03") });
            }
            catch (Exception ex)
            {
                // An exception from this insert is printed by its message instead of ending the
                // program.
                Console.WriteLine("NewData: " + ex.Message);
            }
        }

        private static cysalinPayeeGroupDataDTO Row(string pPayeeNo, string pPayeeKind, string pPayeeGroupNo)
        {
            return new cysalinPayeeGroupDataDTO { cysalinPayeeNo = pPayeeNo, cysalinPayeeKind = pPayeeKind, cysalinPayeeGroupNo = pPayeeGroupNo };
        }

        private static void Print(string pJob, IEnumerable<cysalinPayeeGroupDataDTO> pRows)
        {
            Console.WriteLine(pJob + ":");
            foreach (cysalinPayeeGroupDataDTO row in pRows)
            {
                Console.WriteLine("  " + row.cysalinPayeeNo + " " + row.cysalinPayeeKind + " " + row.cysalinPayeeGroupNo);
            }
        }
    }
}
