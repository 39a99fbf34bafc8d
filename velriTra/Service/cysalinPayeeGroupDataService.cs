/*
 * Maintains payee group rows identified by three string keys: cysalinPayeeNo, cysalinPayeeGroupNo
 * and cysalinPayeeKind. Writes open a TransactionScope, validate the DTOs with
 * CheckDataBeforeSave, convert them with the static AutoMapper Mapper, and hand the entities to
 * the injected repository. EditData loads the rows stored under the old keys and splits the
 * incoming list into updates, inserts and deletes. Reads either load everything or build a SQL
 * filter fragment from search values and page the result with Skip/Take before mapping back to
 * DTOs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using AutoMapper;
using velriTra.Domain;
using velriTra.Domain.DTOs;
using Core.Interface;
using velriTra.Interface.Repository;
using velriTra.Interface.Service;

namespace velriTra.Service
{
    /// <summary>
    /// Holds no state besides the repository, so each call works only on its arguments and whatever
    /// the repository returns.
    /// </summary>
    public class cysalinPayeeGroupDataService : ItsbPayeeGroupDataService
    {
        // Class Initial
        // 所有的Repository由ServiceFactory初始化時驅動給接口Dependency Injection
        private ItsbPayeeGroupDataRepository _cysalinPayeeGroupDataRepository;

        public cysalinPayeeGroupDataService(ItsbPayeeGroupDataRepository cysalinPayeeGroupDataRepository)
        {
            // The repository is used as given; every data access below goes through it.
            _cysalinPayeeGroupDataRepository = cysalinPayeeGroupDataRepository;
        }

        /// <summary>
        /// 新增dbo.cysalinPayeeGroupData的Service邏輯接口
        /// </summary>
        /// <returns>執行SQL後影響的行數</returns>
        public Int32 NewData(IList<cysalinPayeeGroupDataDTO> pDataModels)
        {
            // If anything below throws, the scope is disposed without Complete, so the insert is
            // rolled back.
            using (TransactionScope TraScope = new TransactionScope())
            {
                Int32 resultValue = 0;
                try
                {
                    // A null list skips all work, yet the scope still completes and the method
                    // returns 0.
                    if (pDataModels != null)
                    {
                        // Validation runs before mapping, so one bad row stops the whole batch
                        // before anything is inserted.
                        CheckDataBeforeSave(pDataModels);

                        //1.轉換DTO為entity
                        IList<cysalinPayeeGroupData> dataModel = Mapper.Map<IList<cysalinPayeeGroupData>>(pDataModels);

                        //2.調用先前實作介面的儲存方法
                        resultValue += _cysalinPayeeGroupDataRepository.InsertData(dataModel);

                        CheckDataAfterSave(pDataModels);
                    }

                    TraScope.Complete();//交易成功
                }
                catch (Exception)
                {
                    // Rethrows the original exception unchanged; the using block then aborts the
                    // transaction.
                    throw;
                }
                // The value is the repository's own count from InsertData, or 0 for a null list.
                return resultValue;
            }
        }

        /// <summary>
        /// 修改dbo.cysalinPayeeGroupData的Service邏輯接口
        /// </summary>
        /// <returns>執行SQL後影響的行數</returns>
        public Int32 EditData(IList<cysalinPayeeGroupDataDTO> pDataModels, string ptsbPayeeNoOld, string ptsbPayeeGroupNoOld, string ptsbPayeeKindOld)
        {
            using (TransactionScope TraScope = new TransactionScope())
            {
                Int32 resultValue = 0;
                try
                {
                    // An empty string fails here too, but still raises ArgumentNullException.
                    if (string.IsNullOrEmpty(ptsbPayeeNoOld))
                    {
                        throw new ArgumentNullException("ptsbPayeeNoOld");
                    }
                    if (string.IsNullOrEmpty(ptsbPayeeGroupNoOld))
                    {
                        throw new ArgumentNullException("ptsbPayeeGroupNoOld");
                    }
                    if (string.IsNullOrEmpty(ptsbPayeeKindOld))
                    {
                        throw new ArgumentNullException("ptsbPayeeKindOld");
                    }
                    if (pDataModels != null)
                    {
                        CheckDataBeforeSave(pDataModels);

                        //1.轉換DTO為entity
                        IQueryable<cysalinPayeeGroupData> dataEntitys = _cysalinPayeeGroupDataRepository.SelectData(new cysalinPayeeGroupData
                        {
                            cysalinPayeeNo = ptsbPayeeNoOld,
cysalinPayeeGroupNo = ptsbPayeeGroupNoOld,
cysalinPayeeKind = ptsbPayeeKindOld,
                        });

                        //2-1.查出來的model做比較，有的轉換成entity並進行更新，沒有的進行新增
                        List<cysalinPayeeGroupData> entitys = new List<cysalinPayeeGroupData>();
                        foreach (var item in pDataModels)
                        {
                            // A stored row matches a DTO only when all three keys are equal, so a
                            // DTO with a changed key counts as a new row.
                            cysalinPayeeGroupData data = dataEntitys.Where(x => x.cysalinPayeeNo == item.cysalinPayeeNo && x.cysalinPayeeGroupNo == item.cysalinPayeeGroupNo && x.cysalinPayeeKind == item.cysalinPayeeKind).FirstOrDefault();
                            if (data != null)//更新
                            {
                                // Copies the DTO's values onto the queried entity itself, which is
                                // then passed to UpdateData below.
                                Mapper.Map(item, data);
                            }
                            else//新增
                            {
                                cysalinPayeeGroupData newEntity = Mapper.Map<cysalinPayeeGroupData>(item);
                                entitys.Add(newEntity);
                            }
                        }

                        //2-2.找出DB裡有的Key卻不在傳遞進來的Models裡，這類數據需要進行物理刪除(真刪除)
                        var deletedata = new List<cysalinPayeeGroupData>();
                        // For example, if the old keys return stored rows A and B and the input
                        // holds A and C, then A is updated, C is inserted and B is deleted.
                        foreach (var item in dataEntitys)
                        {
                            var data = pDataModels.Where(x => x.cysalinPayeeNo == item.cysalinPayeeNo && x.cysalinPayeeGroupNo == item.cysalinPayeeGroupNo && x.cysalinPayeeKind == item.cysalinPayeeKind).FirstOrDefault();
                            if (data == null)
                            {
                                // The delete stub carries only the three keys; no other field is
                                // copied.
                                var newEntity = new cysalinPayeeGroupData { cysalinPayeeNo = item.cysalinPayeeNo, cysalinPayeeGroupNo = item.cysalinPayeeGroupNo, cysalinPayeeKind = item.cysalinPayeeKind };
                                deletedata.Add(newEntity);
                            }          
                        }

                        //3.調用Repository類統一操作數據庫
                        resultValue += _cysalinPayeeGroupDataRepository.UpdateData(dataEntitys);
                        // The result is the sum of the counts the repository returns for the
                        // update, the insert and the delete, all inside one transaction.
                        resultValue += _cysalinPayeeGroupDataRepository.InsertData(entitys);
                        resultValue += _cysalinPayeeGroupDataRepository.DeleteData(deletedata);

                        CheckDataAfterSave(pDataModels);
                    }

                    TraScope.Complete();//交易成功
                }
                catch (Exception)
                {
                    throw;
                }
                return resultValue;
            }
        }

        /// <summary>
        /// Checks that all three keys are filled on every row, collects every failure instead of
        /// stopping at the first one, then throws a single Exception with all messages.
        /// </summary>
        public void CheckDataBeforeSave(IList<cysalinPayeeGroupDataDTO> pDataModels)
        {
            // This scope does no database work. When called from NewData or EditData it joins the
            // caller's transaction, and throwing here also dooms that outer transaction.
            using (TransactionScope TraScope = new TransactionScope())
            {
                try
                {
                    string errorString = string.Empty;
                    // Counts errors across all rows, so the numbering runs on from one row to the
                    // next.
                    int errnum = 1;
                    foreach (var data in pDataModels)
                    {
                        // IndexOf makes the row number 1-based. If the same DTO instance appears
                        // twice, both report the position of its first occurrence.
                        int errRowCount = pDataModels.IndexOf(data) + 1;
                        if (string.IsNullOrEmpty(data.cysalinPayeeNo))
                        {
                            // For example, a second row missing cysalinPayeeNo and
                            // cysalinPayeeKind yields message 1 and message 2, both for row 2,
                            // joined by a newline.
                            errorString += ((!string.IsNullOrEmpty(errorString)) ? Environment.NewLine : string.Empty) +
                                string.Format("{0}. 第 {1} 筆資料，cysalinPayeeNo不得為空！", errnum.ToString(), errRowCount);
                            errnum++;
                        }


                        if (string.IsNullOrEmpty(data.cysalinPayeeGroupNo))
                        {
                            errorString += ((!string.IsNullOrEmpty(errorString)) ? Environment.NewLine : string.Empty) +
                                string.Format("{0}. 第 {1} 筆資料，cysalinPayeeGroupNo不得為空！", errnum.ToString(), errRowCount);
                            errnum++;
                        }


                        if (string.IsNullOrEmpty(data.cysalinPayeeKind))
                        {
                            errorString += ((!string.IsNullOrEmpty(errorString)) ? Environment.NewLine : string.Empty) +
                                string.Format("{0}. 第 {1} 筆資料，cysalinPayeeKind不得為空！", errnum.ToString(), errRowCount);
                            errnum++;
                        }
                    }
                    if (!string.IsNullOrEmpty(errorString))
                    {
                        // A plain Exception is thrown, so callers get the joined text in Message
                        // and no typed error.
                        throw new Exception(errorString);
                    }

                    TraScope.Complete();//交易成功
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs after each save in NewData and EditData but currently does nothing.
        /// </summary>
        public void CheckDataAfterSave(IList<cysalinPayeeGroupDataDTO> pDataModels)
        {

        }

        /// <summary>
        /// pPageIndex is zero-based. Index 2 with size 10 skips 20 rows and returns rows 21 to 30.
        /// pTotalCount is the count before paging.
        /// </summary>
        public IEnumerable<cysalinPayeeGroupDataDTO> SelectDataWithSearchByPage(Dictionary<string, string> pSearchValue, string pORDER, Int32 pPageIndex, Int32 pPageSize, out Int32 pTotalCount)
        {
            //構造關鍵字Query輸入的SQL
            string searchFilter = GetSearchFilterSQL(pSearchValue);

            //獲取entities的集合
            IQueryable<cysalinPayeeGroupData> dataModels = _cysalinPayeeGroupDataRepository.SelectAnyData("", searchFilter, pORDER);

            //獲取總數量
            pTotalCount = dataModels.Count();

            //首先直接對entities做分頁查詢
            dataModels = dataModels.Skip(pPageIndex * pPageSize).Take(pPageSize);

            //返回值時，再經由AutoMapper抓取實際DTO要的內容
            return Mapper.Map<IEnumerable<cysalinPayeeGroupDataDTO>>(dataModels);
        }

        public IEnumerable<cysalinPayeeGroupDataDTO> SelectDataWithSearchByPage(Dictionary<string, string> pSearchValue, Int32 pPageIndex, Int32 pPageSize, out Int32 pTotalCount)
        {
            // In SQL this DESC applies only to cysalinPayeeKind; the first two columns sort
            // ascending.
            return SelectDataWithSearchByPage(pSearchValue, "A.cysalinPayeeNo,A.cysalinPayeeGroupNo,A.cysalinPayeeKind  DESC", pPageIndex, pPageSize, out pTotalCount);
        }

        /// <summary>
        /// Builds a fragment where each clause starts with AND and ends with a newline. Only the
        /// three key names are read, always in the order PayeeNo, Kind, GroupNo, and any other keys
        /// are ignored.
        /// </summary>
        private string GetSearchFilterSQL(Dictionary<string, string> pSearchValue)
        {
            // Stays empty when the dictionary is null, empty, or holds only blank values, so no
            // filter is applied.
            string searchFilterSQL = "";
            string key = "";
            if (pSearchValue != null && pSearchValue.Count > 0)
            {
                #region 迴圈構造搜索條件
                key = "cysalinPayeeNo";
                if (pSearchValue.ContainsKey(key) && !string.IsNullOrEmpty(pSearchValue[key]))
                {
                    // Each single quote is doubled inside the literal. For example, O'B becomes
                    // AND A.cysalinPayeeNo LIKE '%O''B%'.
                    searchFilterSQL = searchFilterSQL
                        + "AND A.cysalinPayeeNo LIKE " + "'%" + pSearchValue[key].Replace("'", "''") + "%' " + Environment.NewLine;//模糊查詢
                }
                key = "cysalinPayeeKind";
                if (pSearchValue.ContainsKey(key) && !string.IsNullOrEmpty(pSearchValue[key]))
                {
                    searchFilterSQL = searchFilterSQL
                        + "AND A.cysalinPayeeKind LIKE " + "'%" + pSearchValue[key].Replace("'", "''") + "%' " + Environment.NewLine;//模糊查詢
                }
                key = "cysalinPayeeGroupNo";
                if (pSearchValue.ContainsKey(key) && !string.IsNullOrEmpty(pSearchValue[key]))
                {
                    searchFilterSQL = searchFilterSQL
                        + "AND A.cysalinPayeeGroupNo LIKE " + "'%" + pSearchValue[key].Replace("'", "''") + "%' " + Environment.NewLine;//模糊查詢
                }
                #endregion
            }

            return searchFilterSQL;
        }

        /// <summary>
        /// Passes empty strings for all three repository arguments, so no filter or ordering is
        /// applied here.
        /// </summary>
        public IEnumerable<cysalinPayeeGroupDataDTO> SelectAllData()
        {
            //1.調用先前實作介面的查詢方法
            IQueryable<cysalinPayeeGroupData> dataModels = _cysalinPayeeGroupDataRepository.SelectAnyData("", "", "");

            //2.轉換entity為DTO
            return Mapper.Map<IEnumerable<cysalinPayeeGroupDataDTO>>(dataModels);
        }

        public IEnumerable<cysalinPayeeGroupDataDTO> SelectDataByKeys(string ptsbPayeeNo, string ptsbPayeeGroupNo, string ptsbPayeeKind)
        {
            // Only the group number is required; the payee number and kind are passed through to
            // the repository even when null or empty.
            if (string.IsNullOrEmpty(ptsbPayeeGroupNo))
            {
                throw new ArgumentNullException("ptsbPayeeGroupNo");
            }

            //1.調用先前實作介面的查詢方法
            IQueryable<cysalinPayeeGroupData> dataModel = _cysalinPayeeGroupDataRepository.SelectData(new cysalinPayeeGroupData
            {
                cysalinPayeeNo = ptsbPayeeNo,
                cysalinPayeeGroupNo = ptsbPayeeGroupNo,
                cysalinPayeeKind = ptsbPayeeKind,
            });

            //2.轉換entity為DTO
            return Mapper.Map<IEnumerable<cysalinPayeeGroupDataDTO>>(dataModel);
        }

        public Int32 DeleteDataByKeys(string ptsbPayeeNo, string ptsbPayeeGroupNo, string ptsbPayeeKind)
        {
            // This check runs before the scope opens, so a missing group number throws without
            // starting a transaction.
            if (string.IsNullOrEmpty(ptsbPayeeGroupNo))
            {
                throw new ArgumentNullException("ptsbPayeeGroupNo");
            }
            using (TransactionScope TraScope = new TransactionScope())
            {
                Int32 resultValue = 0;
                try
                {
                    //1.調用先前實作介面的刪除方法
                    resultValue = _cysalinPayeeGroupDataRepository.DeleteData(new cysalinPayeeGroupData
                    {
                        cysalinPayeeNo = ptsbPayeeNo,
                        cysalinPayeeGroupNo = ptsbPayeeGroupNo,
                        cysalinPayeeKind = ptsbPayeeKind,
                    });

                    // Completes only after DeleteData returns; the value is the repository's own
                    // count.
                    TraScope.Complete();//交易成功
                }
                catch (Exception)
                {
                    // The rethrow leaves the scope uncompleted, so a failed delete is rolled back.
                    throw;
                }

                return resultValue;
            }
        }
    }
}
