/*
 * Reports and switches the active SIM slot of a supported WWAN modem. IsSupported and
 * PrepareDevice ask IWirelessWan whether such a modem is present. PrepareDevice then creates an
 * ESimAT and prepares it once. LoadSlot reads the current slot, passes it to SimBiosNotice.exe,
 * and decides whether switching is allowed from ITrustDelete and the modem's readiness. SelectSlot
 * sends the switch and keeps the system awake for a fixed 45 s wait. It then polls readiness and a
 * firmware-download registry value once a second until the modem is ready, an error appears, or
 * the count runs out. The eSim field is shared state; every public operation except IsSupported
 * runs PrepareDevice first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using Lorvolin.Misc;

namespace Ui0057.Model
{
    /// <summary>
    /// ESimを制御して現在のスロットを取得・所得するモデル。
    /// </summary>
    internal class DualSimSlotSelector
    {

        /// <summary>
        /// P/Invoke for SetThreadExecutionState, used by SelectSlot to keep the system and display
        /// awake during a switch.
        /// </summary>
        internal static class NativeMethods
        {
            [Flags]
            public enum EXECUTION_STATE : uint
            {
                ES_AWAYMODE_REQUIRED = 0x00000040,
                /// <summary>
                /// With ES_CONTINUOUS the requested state stays in force for the calling thread
                /// until another call passes ES_CONTINUOUS alone, which SelectSlot does on both
                /// exit paths.
                /// </summary>
                ES_CONTINUOUS = 0x80000000,
                ES_DISPLAY_REQUIRED = 0x00000002,
                ES_SYSTEM_REQUIRED = 0x00000001,
            }

            [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
            internal static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);
        }

        /// <summary>
        /// Thrown only inside the SelectSlot polling loop. It lands in that method's catch, which
        /// turns it into SlotStatus.Unknown.
        /// </summary>
        private class FWUpdateRegException : Exception
        {
            public FWUpdateRegException() : base() { }
            public FWUpdateRegException(string message) : base(message) { }
            public FWUpdateRegException(string message, Exception inner) : base(message, inner) { }
        }

        /// <summary>
        /// Builds the selector on the real registry and CMiscDLL-backed implementations.
        /// </summary>
        public static DualSimSlotSelector CreateDualSimSlotSelector(CMiscDLL cMiscDLL)
        {
            return new DualSimSlotSelector(new TrustDelete(cMiscDLL), new WirelessWan(cMiscDLL));
        }

        /// <summary>
        /// Builds the selector on the Moch implementations of both interfaces, so it does not
        /// depend on the real CMiscDLL.
        /// </summary>
        public static DualSimSlotSelector CreateDualSimSlotSelectorWithMoch()
        {
            return new DualSimSlotSelector(new TrustDeleteMoch(), new WirelessWanMoch());
        }

        /// <summary>
        /// CurrentSlot can be Unknown. IsSelectable tells the caller whether a switch may be
        /// offered.
        /// </summary>
        public struct LoadSlotResult
        {
            public readonly SlotStatus CurrentSlot;
            public readonly Boolean IsSelectable;
            public LoadSlotResult(SlotStatus currentSlot, Boolean isSelectable) => (CurrentSlot, IsSelectable) = (currentSlot, isSelectable);
        }

        /// <summary>
        /// BaseDirectory normally ends with a separator, and GetDirectoryName only strips that
        /// separator, so the helper path stays under the application base folder.
        /// </summary>
        private readonly string _AppPath = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), @"Control\Ui0057\SimBiosNotice.exe");
        private readonly ITrustDelete trustDelete;
        private readonly IWirelessWan wirelessWan;
        /// <summary>
        /// Null until PrepareDevice sees a supported modem. Only PrepareDevice assigns it.
        /// </summary>
        private IESim eSim;

        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        private DualSimSlotSelector(ITrustDelete td, IWirelessWan ww)
        {
            this.trustDelete = td;
            this.wirelessWan = ww;
        }

        /// <summary>
        /// 現在のデバドラ情報からこのモデルで管理できる機種かどうかを判断する
        /// </summary>
        public Boolean IsSupported()
        {
            // Support is decided only by the WWAN device check; no serial port is opened here.
            if (wirelessWan.IsSierraATeSIMModel())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 現在のスロット情報の取得を行う
        /// </summary>
        /// <returns>現状の結果と切替可否を含む</returns>
        public LoadSlotResult LoadSlot()
        {
            // PrepareDevice can report success while ESimAT still has no port name, so both checks
            // are needed before eSim is used.
            if (!PrepareDevice())
            {
                return new LoadSlotResult(SlotStatus.Unknown, false);
            }
            if (!IsDevicePrepared)
            {
                return new LoadSlotResult(SlotStatus.Unknown, false);
            }
            SlotStatus current = SlotStatus.Unknown;
            // "0" marks an unknown slot. The helper gets "1" for First and "2" for Second and is
            // not started otherwise.
            string current_slot = "0";
            try
            {
                current = eSim.GetStatus();
                switch (current)
                {
                    case SlotStatus.First:
                        current_slot = "1";
                        break;
                    case SlotStatus.Second:
                        current_slot = "2";
                        break;
                }
                if(current_slot != "0")
                {
                    using (Process process = Process.Start(new ProcessStartInfo
                    {
                        FileName = _AppPath,
                        WorkingDirectory = Path.GetDirectoryName(_AppPath),
                        Arguments = current_slot
                    }))
                    {
                        // Waits at most 2 s for the helper. After that the Process object is
                        // disposed and reading continues, even if the helper is still running.
                        process.WaitForExit(2000);
                    }
                }
            }
            catch
            {
                // A serial, timeout or launch failure leaves the slot as read so far, or Unknown,
                // and always marks it not selectable.
                return new LoadSlotResult(current, false);
            }
            try
            {
                // Switching is blocked only when ITrustDelete reports installed and the current
                // slot is First. For example, installed and First gives false, installed and
                // Second gives true, and not installed gives true before the readiness check.
                bool ready = !trustDelete.IsInstalled() || current != SlotStatus.First;
                // Readiness of the network interface, serial port and firmware state is also
                // required. Any exception from these checks gives false.
                ready = ready && eSim.IsReady();
                return new LoadSlotResult(current, ready);
            }
            catch
            {
                return new LoadSlotResult(current, false);
            }
        }

        /// <summary>
        /// スロットの切替を実行する
        /// </summary>
        /// <returns>切替結果。失敗時は不明となる。</returns>
        public SlotStatus SelectSlot(SlotStatus slot)
        {
            //デバイスの準備
            bool isReady = false;
            // Counts one-second polls after the initial wait and sets the timeout.
            int nCount = 0;
            string nameValue = "Error";
            // The modem's firmware-download key. Its "Error" value must stay 0 throughout the
            // wait.
            string nameKey = @"SOFTWARE\Sierra Wireless Inc\FwDownload";

            if (!PrepareDevice())
            {
                return SlotStatus.Unknown;
            }
            if (!IsDevicePrepared)
            {
                return SlotStatus.Unknown;
            }

            //繋ぎきれなかったときの対処
            if (!eSim.IsReady())
                return SlotStatus.Unknown;

            try
            {
                SlotStatus current = eSim.GetStatus();
                // Asking for the slot that is already active returns at once, with no command sent
                // and no waiting.
                if (slot == current)
                {
                    return slot;
                }

                // ESimAT.SetStatus only writes the switch command and echoes the requested slot.
                // The final GetStatus comparison is the real confirmation.
                SlotStatus req_status = eSim.SetStatus(slot);

                //スリープを抑止
                NativeMethods.SetThreadExecutionState(NativeMethods.EXECUTION_STATE.ES_CONTINUOUS | NativeMethods.EXECUTION_STATE.ES_SYSTEM_REQUIRED);
                // Both requests are made on this worker thread, because the execution state
                // belongs to the thread that sets it.
                NativeMethods.SetThreadExecutionState(NativeMethods.EXECUTION_STATE.ES_CONTINUOUS | NativeMethods.EXECUTION_STATE.ES_DISPLAY_REQUIRED);

                // A fixed 45 s pause before any polling, during which the modem is not queried.
                Thread.Sleep(45000);

                //currentの取得
                while (!isReady)
                {
                    // The loop condition is checked only at the top, so an iteration that finds
                    // the modem ready still does the registry check and the 1 s sleep before
                    // leaving.
                    isReady = eSim.IsReady();

                    // レジストリを開く
                    RegistryKey rKey = Registry.LocalMachine.OpenSubKey(nameKey);

                    if (rKey == null)
                    {
                        // A missing key, missing value, or non-zero Error value ends the wait
                        // through the catch, and the method returns Unknown.
                        throw new FWUpdateRegException("FwDownload Reg is not exsit");
                    }

                    // 値を取得
                    var value = rKey.GetValue(nameValue);

                    if (value == null)
                    {
                        // 値が無ければ終了
                        rKey.Close();
                        throw new FWUpdateRegException("FW State is not exsit");
                    }

                    // レジストリに書かれていた数値にアクセス
                    int result = Convert.ToInt32(value);

                    rKey.Close();

                    if (result != 0)
                    {
                        throw new FWUpdateRegException("Error of FW Update");
                    }

                    Thread.Sleep(1000);


                    nCount++;
                    // nCount reaches 136 after 136 polls of about 1 s each. With the 45 s pause, a
                    // slow modem fails after roughly three minutes.
                    if (nCount > 135)
                    {
                        throw new FWUpdateRegException("WWAN FW update timed out");
                    }
                       
                }
                //スリープ抑止の解除
                NativeMethods.SetThreadExecutionState(NativeMethods.EXECUTION_STATE.ES_CONTINUOUS);


                // The method reports success only if the modem now reads back the requested slot.
                // A different slot gives Unknown.
                return eSim.GetStatus() == req_status ? req_status : SlotStatus.Unknown;
            }
            catch (Exception)
            {
                //スリープ抑止の解除 (念のため=_=)
                NativeMethods.SetThreadExecutionState(NativeMethods.EXECUTION_STATE.ES_CONTINUOUS);
                return SlotStatus.Unknown;
            }
        }

        /// <summary>
        /// 現在のスロットから別のスロットに切り替えを実行する
        /// </summary>
        /// <returns>切替処理の実行状態を持つTask</returns>
        public Task<SlotStatus> SelectSlotAync(SlotStatus slot)
        {
            // Runs the blocking switch on the thread pool. Any exception leaves result as Unknown,
            // so the task never faults.
            return Task.Run(() =>
            {
                SlotStatus result = SlotStatus.Unknown;
                try
                {
                    result = SelectSlot(slot);
                }
                catch
                {
                }
                return result;
            });
        }

        /// <summary>
        /// デバイスの準備を行う
        /// </summary>
        /// <returns>準備完了フラグ</returns>
        private Boolean PrepareDevice()
        {
            // Once a port name is known, PrepareDevice does nothing more, so later calls reuse the
            // same ESimAT.
            if (IsDevicePrepared)
            {
                return true;
            }
            // An ESimAT that exists but has no port name makes this return false without building
            // a new one, so detection is not retried through this path.
            if (eSim != null)
            {
                if (!eSim.IsPrepared)
                {
                    return false;
                }
            }

            // The modem check runs again here, so eSim is reset to null when the device is no
            // longer found.
            if (wirelessWan.IsSierraATeSIMModel())
            {
                eSim = new ESimAT();
            }
            else
            {
                eSim = null;
            }
            if (eSim == null)
            {
                return false;
            }

            bool result = eSim.Prepare();
            return result;
        }

        private Boolean IsDevicePrepared
        {
            get
            {
                // False while eSim is null, and false until ESimAT has a non-empty port name.
                return eSim?.IsPrepared ?? false;
            }
        }

        //スロット変更後に使用可能になることを確認するために使用
        public bool IsDeviceReady()
        {
            // Needs eSim to be set, so PrepareDevice must already have succeeded.
            return eSim.IsReady();
        }

    }
}
