/*
 * Creates a named mutex to find out whether another holder already has it, optionally in the
 * "Global\\" kernel namespace, which is visible across sessions. GetMutex checks the name, creates
 * the mutex with initial ownership, and succeeds only when this call created it; otherwise it closes
 * the handle at once. ReleaseMutex, Dispose and the finalizer all release and close it, but only
 * while ownership is held, so calling them again does nothing. The finalizer runs on a thread that
 * does not own the mutex; where the release fails there, the mutex is left to the OS, which
 * releases it when the owner ends.
 */
using System;
using System.Threading;

namespace Common.Standard
{
    class CMultipleInstancePreventer : IDisposable
    {
        private string mMutexName = "";
        private Mutex mMutexObject;
        private bool mCreateGlobal = false;
        private bool mHasMutexOwnership;

        /// コンストラクタの生成
        public CMultipleInstancePreventer(string mutex_name, bool IsGlobal = false)
        {
            this.mMutexName = mutex_name;
            this.mCreateGlobal = IsGlobal;
        }

        /// デスストラクタの生成
        ~CMultipleInstancePreventer()
        {
            try
            {
                ReleaseMutex();
            }
            catch (ApplicationException)
            {
                // The finalizer thread does not own the mutex; the OS releases it when the owner ends.
            }
        }

        /// オブジェクト破棄の関数
        public void Dispose()
        {
            ReleaseMutex();
            // Tells the runtime not to run the finalizer, which would otherwise call ReleaseMutex
            // a second time.
            GC.SuppressFinalize(this);
        }

        /// GetMutex
        public bool GetMutex()
        {
            // A null, empty or whitespace-only name fails at once.
            if (String.IsNullOrWhiteSpace(this.mMutexName) || String.IsNullOrEmpty(this.mMutexName))
            {
                return false;
            }

            // Names of 1 to 239 characters are accepted before the prefix; with the 7-character
            // "Global\\" prefix, the longest name becomes 246 characters.
            if (this.mMutexName.Length <= 0 || this.mMutexName.Length >= 240) // Windows マニュアルより Mutexの名前は 260文字以下
            {
                return false;
            }

            if (mCreateGlobal == true)
            {
                this.mMutexName = "Global\\" + this.mMutexName; // Globalプリフィクスをつける
            }

            bool wResult = false;
            try
            {
                // With initiallyOwned true, wResult is true only when this call created the mutex.
                // If the name already exists, it is false and this thread does not own the mutex.
                mMutexObject = new Mutex(true, this.mMutexName, out wResult);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (System.IO.IOException)
            {
                return false;
            }

            this.mHasMutexOwnership = wResult;

            if (this.mHasMutexOwnership == false)
            {
                mMutexObject.Close();
                mMutexObject = null;
                return false;
            }

            return true;
        }

        /// ReleaseMutex
        public void ReleaseMutex()
        {
            if (this.mHasMutexOwnership)
            {
                // The ownership flag is cleared and the handle closed right after release, so
                // later calls skip this block.
                this.mMutexObject.ReleaseMutex();
                this.mHasMutexOwnership = false;
                this.mMutexObject.Close();
                this.mMutexObject = null;
            }
        }
    }
}
