/*
 * Carries three strings, a payee number, kind and group number, through plain get/set properties
 * with no validation, so unset values stay null.
 */
using System;

namespace velriTra.Domain.DTOs
{
    /// <summary>
    /// Serializable, so serialization writes the three private backing fields.
    /// </summary>
    [Serializable()]
    public class cysalinPayeeGroupDataDTO
    {
        private string _cysalinPayeeNo;
        private string _cysalinPayeeKind;
        private string _cysalinPayeeGroupNo;



        public string cysalinPayeeNo { get { return _cysalinPayeeNo; } set { this._cysalinPayeeNo = value; } }
        public string cysalinPayeeKind { get { return _cysalinPayeeKind; } set { this._cysalinPayeeKind = value; } }
        public string cysalinPayeeGroupNo { get { return _cysalinPayeeGroupNo; } set { this._cysalinPayeeGroupNo = value; } }
    }
}
