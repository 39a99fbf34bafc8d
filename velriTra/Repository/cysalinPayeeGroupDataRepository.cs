/*
 * Builds the SQL text that a GenericADORepository base class runs against the
 * cysalinPayeeGroupData table, keyed by payee number, payee group number and payee kind. The
 * constructor passes the connection string and provider name straight to the base. Each read,
 * delete and update statement filters with the pattern "column = @p OR @p IS NULL", so any
 * parameter left null drops that filter. SelectAnySQL, DeleteSQL and UpdateSQL hand their text and
 * the caller's fragments to the SelectExtension, DeleteSqlExtension and UpdateSqlExtension string
 * helpers.
 */
using System;
using Core.Repository;
using System.Data.Common;
using velriTra.Domain;
using MyLibrary;
using velriTra.Interface.Repository;

namespace velriTra.Repository
{
    public class cysalinPayeeGroupDataRepository : GenericADORepository<cysalinPayeeGroupData>, ItsbPayeeGroupDataRepository, IDisposable
    {
        public cysalinPayeeGroupDataRepository(string pConnectionString, string pProviderName)
            : base(pConnectionString, pProviderName)
        {

        }

        protected override string SelectSQL()
        {
            // WHERE 1 = 1 lets every filter line begin with AND. With @cysalinPayeeNo and
            // @cysalinPayeeGroupNo null and @cysalinPayeeKind set, only rows of that kind come
            // back, sorted by payee number, group number, then kind.
            string strSQL = @"
SELECT TOP 100 PERCENT *
    FROM cysalinPayeeGroupData A
    WHERE 1 = 1
    --AND (A.bnkBankNo = @bnkBankNo OR @bnkBankNo IS NULL)
    --AND (A.bnksBankSubNo = @bnksBankSubNo OR @bnksBankSubNo IS NULL)
	  AND (A.cysalinPayeeNo = @cysalinPayeeNo OR @cysalinPayeeNo IS NULL)
AND (A.cysalinPayeeGroupNo = @cysalinPayeeGroupNo OR @cysalinPayeeGroupNo IS NULL)
AND (A.cysalinPayeeKind = @cysalinPayeeKind OR @cysalinPayeeKind IS NULL)

    ORDER BY  A.cysalinPayeeNo ,A.cysalinPayeeGroupNo ,A.cysalinPayeeKind    --A.bnkBankNo, A.bnksBankSubNo
";
            return strSQL;
        }

        protected override string SelectAnySQL(string pSELECT, string pWHERE, string pORDER)
        {
            // Unlike SelectSQL this text has no parameter filters, so any narrowing comes only
            // from the pWHERE fragment given to SelectExtension.
            string strSQL = @"
SELECT TOP 100 PERCENT *
    FROM cysalinPayeeGroupData A
    WHERE 1 = 1
    ORDER BY  A.cysalinPayeeNo ,A.cysalinPayeeGroupNo ,A.cysalinPayeeKind    ---A.bnkBankNo, A.bnksBankSubNo
";
            return strSQL.SelectExtension(pSELECT, pWHERE, pORDER);
        }

        protected override string InsertSQL()
        {
            // The three columns are bound by name to parameters of the same names.
            string strSQL = @"
INSERT INTO cysalinPayeeGroupData
    (
	--  bnkBankNo, bnksBankSubNo, bnksBankSubName, bnksBankSubAlias, bnksToBankSubNo
    --, bnksToBankSubDate, bnksOldName, bnksMemo, bnksCreateDate, bnksStopFlag
    --, bnksStopDate
	  cysalinPayeeNo,
cysalinPayeeKind,
cysalinPayeeGroupNo

	)
VALUES
    (
	--@bnkBankNo, @bnksBankSubNo, @bnksBankSubName, @bnksBankSubAlias, @bnksToBankSubNo
    --, @bnksToBankSubDate, @bnksOldName, @bnksMemo, @bnksCreateDate, @bnksStopFlag
    --, @bnksStopDate
	 @cysalinPayeeNo,
@cysalinPayeeKind,
@cysalinPayeeGroupNo

	)
";
            return strSQL;
        }

        protected override string DeleteSQL(string pWHERE)
        {
            // If all three parameters are null, every filter is true and every row in the table
            // matches.
            string strSQL = @"
DELETE A
    FROM cysalinPayeeGroupData A
    WHERE 1 = 1
    --AND (A.bnkBankNo = @bnkBankNo OR @bnkBankNo IS NULL)
    --AND (A.bnksBankSubNo = @bnksBankSubNo OR @bnksBankSubNo IS NULL)
	AND (A.cysalinPayeeNo = @cysalinPayeeNo OR @cysalinPayeeNo IS NULL)
AND (A.cysalinPayeeGroupNo = @cysalinPayeeGroupNo OR @cysalinPayeeGroupNo IS NULL)
AND (A.cysalinPayeeKind = @cysalinPayeeKind OR @cysalinPayeeKind IS NULL)

";
            return strSQL.DeleteSqlExtension(pWHERE);
        }

        protected override string UpdateSQL(string pSET, string pWHERE)
        {
            // The SET list and the WHERE filters use the same parameter names, so one set of
            // parameter values feeds both clauses.
            string strSQL = @"
UPDATE A
    SET 
	    -- bnkBankNo = @bnkBankNo
        --,bnksBankSubNo = @bnksBankSubNo
        --,bnksBankSubName = @bnksBankSubName
        --,bnksBankSubAlias = @bnksBankSubAlias
        --,bnksToBankSubNo = @bnksToBankSubNo
        --,bnksToBankSubDate = @bnksToBankSubDate
        --,bnksOldName = @bnksOldName
        --,bnksMemo = @bnksMemo
        --,bnksCreateDate = @bnksCreateDate
        --,bnksStopFlag = @bnksStopFlag
        --,bnksStopDate = @bnksStopDate
		cysalinPayeeNo = @cysalinPayeeNo,
cysalinPayeeKind = @cysalinPayeeKind,
cysalinPayeeGroupNo = @cysalinPayeeGroupNo


    FROM cysalinPayeeGroupData A
    WHERE 1 = 1
    --AND (A.bnkBankNo = @bnkBankNo OR @bnkBankNo IS NULL)
    --AND (A.bnksBankSubNo = @bnksBankSubNo OR @bnksBankSubNo IS NULL)
	AND (A.cysalinPayeeNo = @cysalinPayeeNo OR @cysalinPayeeNo IS NULL)
AND (A.cysalinPayeeGroupNo = @cysalinPayeeGroupNo OR @cysalinPayeeGroupNo IS NULL)
AND (A.cysalinPayeeKind = @cysalinPayeeKind OR @cysalinPayeeKind IS NULL)

";
            return strSQL.UpdateSqlExtension(pSET, pWHERE);
        }
    }
}
