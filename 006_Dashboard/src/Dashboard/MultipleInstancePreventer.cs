/*
 * Detects a second running copy through a named mutex. The constructor opens it without taking
 * ownership, Prevent takes it without waiting and keeps it until Release, and PreventAndRelease
 * takes it and at once gives it back, so it only tests.
 */
using System.Threading;

namespace Dashboard
{
    class MultipleInstancePreventer
    {
        //コンストラクタで生成するMutex
        private Mutex _Mutex;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="aMutexName">Mutexの名前</param>
        public MultipleInstancePreventer(string aMutexName)
        {
            _Mutex = new Mutex(false, aMutexName);
        }

        /// <summary>
        /// 多重起動を防止
        /// </summary>
        /// <returns>true:多重起動なし, false:多重起動有</returns>
        public bool Prevent()
        {
            bool isPrevent = true;

            // A zero timeout makes WaitOne return at once; false means another owner holds the
            // mutex, so this handle is closed and dropped.
            if (_Mutex.WaitOne(0, false) == false)
            {
                _Mutex.Close();
                _Mutex = null;
                isPrevent = false;
            }

            return isPrevent;
        }

        /// <summary>
        /// 多重起動を防止し、ミューテックスを解放
        /// </summary>
        /// <returns>true:多重起動なし, false:多重起動有</returns>
        public bool PreventAndRelease()
        {
            bool isPrevent = true;

            //Mutexの所有権を要求する
            if (_Mutex.WaitOne(0, false) == false)
            {
                _Mutex.Close();
                _Mutex = null;
                isPrevent = false;
            }

            if (_Mutex != null)
            {
                _Mutex.ReleaseMutex();
                _Mutex.Close();
                _Mutex = null;
            }

            return isPrevent;
        }

        public void Release()
        {
            // ReleaseMutex throws unless the calling thread owns the mutex, so this must follow a
            // successful Prevent on the same thread.
            if (_Mutex != null)
            {
                _Mutex.ReleaseMutex();
                _Mutex.Close();
            }
        }
    }
}
