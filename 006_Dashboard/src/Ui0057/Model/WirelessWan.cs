/*
 * Decides whether one of the listed WWAN devices is present and enabled, using
 * CMiscDLL.GetDeviceEnableDisable. IsSierraATeSIMModel tries each device ID in list order and
 * stops at the first one whose enable flags have bit 0 set. A non-zero status from CMiscDLL for
 * any ID throws TrustDeleteException out of IsWWanExsist. IsSierraATeSIMModel catches it and
 * returns false, so the IDs after it are not checked.
 */
using System;
using Lorvolin.Misc;

namespace Ui0057.Model
{
    internal class WirelessWan : IWirelessWan
    {
        /// <summary>
        /// The IDs are tried in this order, and the first enabled one decides the result.
        /// </summary>
        private readonly static UInt16[] eSIMWwanList = { 0x8A33, 0x8A34, 0x8A35};

        readonly CMiscDLL cMiscDLL;

        public WirelessWan(CMiscDLL miscDLL)
        {
            cMiscDLL = miscDLL;
        }

        private class TrustDeleteException : Exception
        {
            public TrustDeleteException() : base() { }
            public TrustDeleteException(string message) : base(message) { }
            public TrustDeleteException(string message, Exception inner) : base(message, inner) { }
        }

        public Boolean IsSierraATeSIMModel()
        {
            try
            {
                foreach (UInt16 wwanid in eSIMWwanList)
                {
                    if (IsWWanExsist(wwanid))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                //対応機種に含まれない機種へのチェック対策
                return false;
            }
        }

        private Boolean IsWWanExsist(UInt16 devId)
        {
            try
            {
                // Passed unchanged as the class argument for every device ID.
                UInt16 classId = 0x800A;

                byte fDevEnum = 0;                                          // デバイス情報取得方法フラグ
                UInt16 pnsValueCount = 0;                                   // pnsValues，dFlagsの配列の大きさ
                UInt16 enableFlags = 0;                                     // EnableDisableの状態を示すフラグ
                UInt16 opStatus = 0;                                        // OperationStatusの状態を示すフラグ
                UInt16 rdoHwStatus = 0;                                     // RadioHardwareStatusの状態を表すフラグ

                // A non-zero return means the query failed. It is turned into an exception rather
                // than a false result.
                if (cMiscDLL.GetDeviceEnableDisable(ref fDevEnum, classId, devId, ref pnsValueCount, ref enableFlags, ref opStatus, ref rdoHwStatus) != 0) // デバイスからの情報をMISCから取得
                {
                    throw new TrustDeleteException("MISC not called");
                }
                // Only bit 0 is tested. For example, enableFlags 0x0003 gives true and 0x0002
                // gives false.
                if ((enableFlags & 1) != 0) {
                    return true;
                }else
                {
                    return false;
                }
                
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
