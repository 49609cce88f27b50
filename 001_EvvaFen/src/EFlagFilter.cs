/*
 * Flags enum combined with bitwise OR: NoFilter is 0, so None (1) is a real bit.
 */
using EvvaFen.BusinessLogic;
using DevExpress.Xpo.DB;
using System;



namespace EvvaFen
{
    #region EFlagFilter
    [Flags]
    public enum EFlagFilter { NoFilter = 0, None = 1, Green = 2, Red = 4, Blue = 8, Yellow = 16, Checked = 32, Stop = 64 };
    #endregion EFlagFilter
}
