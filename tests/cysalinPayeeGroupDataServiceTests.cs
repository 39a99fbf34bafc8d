/*
 * Checks the payee group service against a real database through the registered provider. Each
 * test starts from a new database file with the table created by the schema script. The tests then
 * check the results of inserts, edits, paged searches, key lookups and deletes, and that a failing
 * batch leaves no partial changes.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using SqlServerStandIn;
using velriTra.Domain.DTOs;
using velriTra.Interface.Service;
using velriTra.Service;
using Xunit;

namespace velriTra.Tests
{
    public class cysalinPayeeGroupDataServiceTests
    {
        private readonly cysalinPayeeGroupDataService _service;

        // 每個測試一個新資料庫，如同example由調用端註冊provider並建立資料表
        public cysalinPayeeGroupDataServiceTests()
        {
            // Registering again for each test replaces the earlier entry for this name with the
            // same factory instance.
            DbProviderFactories.RegisterFactory("System.Data.SqlClient", SqlServerStandInFactory.Instance);
            // GetTempFileName gives each test instance its own file, so data never leaks between
            // tests.
            string connectionString = "Data Source=" + Path.GetTempFileName();
            using (DbConnection connection = SqlServerStandInFactory.Instance.CreateConnection())
            {
                connection.ConnectionString = connectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "cysalinPayeeGroupData.sql"));
                command.ExecuteNonQuery();
            }
            _service = ServiceFactory.GetcysalinPayeeGroupDataService(connectionString, "System.Data.SqlClient");
        }

        private static cysalinPayeeGroupDataDTO Row(string pPayeeNo, string pPayeeKind, string pPayeeGroupNo)
        {
            return new cysalinPayeeGroupDataDTO { cysalinPayeeNo = pPayeeNo, cysalinPayeeKind = pPayeeKind, cysalinPayeeGroupNo = pPayeeGroupNo };
        }

        private static string[] Keys(IEnumerable<cysalinPayeeGroupDataDTO> pRows)
        {
            return pRows.Select(x => x.cysalinPayeeNo + "/" + x.cysalinPayeeKind + "/" + x.cysalinPayeeGroupNo).ToArray();
        }

        [Fact]
        public void NewDataAddsRowsAndRejectsEmptyFieldsAndDuplicateKeysAsAWhole()
        {
            Assert.Equal(2, _service.NewData(new List<cysalinPayeeGroupDataDTO> { Row("P001", "A", "G01"), Row("P002", "A", "G01") }));
            Assert.Equal(new[] { "P001/A/G01", "P002/A/G01" }, Keys(_service.SelectAllData()));

            Exception ex = Assert.Throws<Exception>(() => _service.NewData(new List<cysalinPayeeGroupDataDTO> { Row("P003", "A", "G01"), Row("", "A", null) }));
            // Validation lists every empty field, numbered, with the row's 1-based position: the
            // second row has both cysalinPayeeNo and cysalinPayeeGroupNo empty, and the first row
            // is not inserted.
            Assert.Equal("1. 第 2 筆資料，cysalinPayeeNo不得為空！" + Environment.NewLine + "2. 第 2 筆資料，cysalinPayeeGroupNo不得為空！", ex.Message);

            Assert.ThrowsAny<DbException>(() => _service.NewData(new List<cysalinPayeeGroupDataDTO> { Row("P003", "A", "G01"), Row("P003", "A", "G01") }));
            // The first P003 row of the duplicate-key batch was rolled back along with the failing
            // one, so the count is still 2.
            Assert.Equal(2, _service.SelectAllData().Count());
        }

        [Fact]
        public void EditDataKeepsEqualRowInsertsNewRowsAndDeletesOldRowMissingFromList()
        {
            _service.NewData(new List<cysalinPayeeGroupDataDTO> { Row("P001", "A", "G01"), Row("P002", "A", "G01") });

            // Old key P001/G01/A matches a row in the list, so that row stays; P003 is new and is
            // inserted, and P002 is left alone because it isn't the old key.
            _service.EditData(new List<cysalinPayeeGroupDataDTO> { Row("P001", "A", "G01"), Row("P003", "A", "G01") }, "P001", "G01", "A");
            Assert.Equal(new[] { "P001/A/G01", "P002/A/G01", "P003/A/G01" }, Keys(_service.SelectAllData()));

            // Old key P002/G01/A is missing from the list, so that row is deleted and P004/B/G02
            // is inserted.
            _service.EditData(new List<cysalinPayeeGroupDataDTO> { Row("P004", "B", "G02") }, "P002", "G01", "A");
            Assert.Equal(new[] { "P001/A/G01", "P003/A/G01", "P004/B/G02" }, Keys(_service.SelectAllData()));

            // An empty group number is rejected with ArgumentNullException before any change is
            // made.
            Assert.Throws<ArgumentNullException>(() => _service.EditData(new List<cysalinPayeeGroupDataDTO>(), "P001", "", "A"));
        }

        [Fact]
        public void SelectDataWithSearchByPageFiltersCountsAndPagesInDefaultOrder()
        {
            _service.NewData(new List<cysalinPayeeGroupDataDTO> { Row("P001", "A", "G01"), Row("P002", "A", "G01"), Row("P001", "B", "G01"), Row("X'9", "A", "G01") });
            Dictionary<string, string> search = new Dictionary<string, string> { { "cysalinPayeeNo", "P0" } };
            Int32 totalCount;

            // The search value P0 matches P001/A, P002/A and P001/B but not X'9; page 0 of size 2
            // holds P001/B before P001/A in the default order.
            Assert.Equal(new[] { "P001/B/G01", "P001/A/G01" }, Keys(_service.SelectDataWithSearchByPage(search, 0, 2, out totalCount)));
            // totalCount counts all 3 matches, not just the 2 rows on this page.
            Assert.Equal(3, totalCount);
            // Page indexes start at 0, so page 1 of size 2 holds the third match.
            Assert.Equal(new[] { "P002/A/G01" }, Keys(_service.SelectDataWithSearchByPage(search, 1, 2, out totalCount)));

            search["cysalinPayeeNo"] = "X'";
            // A single quote in the search value still matches X'9 literally, with no SQL error.
            Assert.Equal(new[] { "X'9/A/G01" }, Keys(_service.SelectDataWithSearchByPage(search, 0, 10, out totalCount)));
        }

        [Fact]
        public void SelectAllDataReturnsEveryRow()
        {
            _service.NewData(new List<cysalinPayeeGroupDataDTO> { Row("P002", "B", "G02"), Row("P001", "A", "G01") });

            // Rows were inserted P002 first, yet P001 comes back first, so the result follows a
            // sort order, not insertion order.
            Assert.Equal(new[] { "P001/A/G01", "P002/B/G02" }, Keys(_service.SelectAllData()));
        }

        [Fact]
        public void SelectDataByKeysMatchesAnyPayeeNoAndKindWhenNull()
        {
            _service.NewData(new List<cysalinPayeeGroupDataDTO> { Row("P001", "A", "G01"), Row("P002", "B", "G01"), Row("P001", "A", "G02") });

            // A null payee number and kind match any value, so both G01 rows come back and the G02
            // row does not.
            Assert.Equal(new[] { "P001/A/G01", "P002/B/G01" }, Keys(_service.SelectDataByKeys(null, "G01", null)));
            Assert.Equal(new[] { "P002/B/G01" }, Keys(_service.SelectDataByKeys("P002", "G01", "B")));
            // An empty group number throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => _service.SelectDataByKeys("P001", "", "A"));
        }

        [Fact]
        public void DeleteDataByKeysDeletesMatchingRows()
        {
            _service.NewData(new List<cysalinPayeeGroupDataDTO> { Row("P001", "A", "G01"), Row("P002", "A", "G01"), Row("P003", "B", "G01") });
            // The service is called through its interface type here, so DeleteDataByKeys is
            // checked as the interface exposes it.
            ItsbPayeeGroupDataService service = _service;

            // Only the two kind-A rows in G01 are deleted, so the count is 2 and P003/B/G01
            // remains.
            Assert.Equal(2, service.DeleteDataByKeys(null, "G01", "A"));
            Assert.Equal(new[] { "P003/B/G01" }, Keys(_service.SelectAllData()));
        }
    }
}
