/*
 * Defines E_SPLIT, a split mode with None, Horizontal and Vertical. The values are explicit, so
 * stored or compared numbers stay fixed, and Vertical is 3.
 */
using System;
using EvvaFen.BusinessLogic.AuditLogHelper;
using Microsoft.Office.Interop.Excel;
using NPOI.HSSF.UserModel;
using NPOI.SS.Formula.Eval;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Dynamic;
using System.Windows.Forms;

using DateTime = System.DateTime;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.UserSkins;
using DevExpress.XtraPrinting;
namespace EvvaFen.BusinessLogic
{
    public enum E_SPLIT
    {
        None = 0,
        Horizontal = 1,
        Vertical = 3
    };
}
