/*
 * Reads place, action, order and lock configuration from the registry, and hands user assignments
 * back through an external transfer executable. LoadMaster walks the machine-wide Master, Place,
 * Order, Action and Lock keys in that order, returning null when a required key is missing or no
 * valid order survives. LoadAssign and LoadAssignDefault read per-place assignments from the
 * current-user or machine hive. DWORD reads go through LoadRegDword and enum conversion through
 * ConvertDwordToEnum, which falls back to a default for unknown values. SaveAssign and DeleteAll
 * write or remove an XML file in the Documents folder and then run the transfer executable.
 */
using Dashboard.UiItem.Ui0061.Data;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Dashboard.UiItem.Ui0061.DataStore
{
    /// <summary>
    /// レジストリデータストア
    /// </summary>
    internal class RegStore : IDataStore
    {
        /// <summary>
        /// Master, Place, Order and Action must all exist or the whole result is null, while a
        /// missing Lock key just leaves the lock list empty.
        /// </summary>
        public Master LoadMaster()
        {
            var master = new Master();

            // HKLMMode読み出し
            using (var key = Registry.LocalMachine.OpenSubKey(RegKeyMaster))
            {
                if (key == null) return null;

                // A missing or non-DWORD HKLMMode value falls back to 0, and ConvertDwordToEnum
                // then maps any value that is not a defined HKLMMode member to HKCU.
                var dw = LoadRegDword(key, RegValueMode) ?? RegValueModeDefaultValue;
                try
                {
                    master.Mode = ConvertDwordToEnum(dw, RegValueModeDefaultMode);
                }
                catch (ArgumentNullException)
                {
                    // 読み出した値が不正だった場合はデフォルト値を使用する
                    master.Mode = RegValueModeDefaultMode;
                }
            }

            // Place読み出し
            using (var key = Registry.LocalMachine.OpenSubKey(RegKeyPlace))
            {
                if (key == null) return null;

                // Size読み出し
                master.Place.Size = LoadRegDword(key, RegValuePlaceSize) ?? 0;

                // サブキー以下全て読み出し
                foreach (string subKeyStr in key.GetSubKeyNames())
                {
                    // Place subkeys are named by number; names that do not parse as uint, such as
                    // "abc" or "-1", are skipped.
                    if (uint.TryParse(subKeyStr, out uint subKey))
                    {
                        // Each record tolerates missing values: because noException is true, a
                        // missing Type becomes NotAvailable and a missing ActionLock becomes
                        // NotLocked, while a missing Name stays null.
                        using (var subRegKey = key.OpenSubKey(subKeyStr))
                        {
                            // PlaceRecord値読み出し
                            master.Place.PlaceRecords.Add(new PlaceRecord {
                                PlaceId = subKey,
                                Name = (string)subRegKey?.GetValue(RegValuePlaceRecordName),
                                Type = ConvertDwordToEnum(LoadRegDword(subRegKey, RegValuePlaceRecordType), PlaceType.NotAvailable, true),
                                ActionLock = ConvertDwordToEnum(LoadRegDword(subRegKey, RegValuePlaceRecordActionLock), PlaceActionLockCause.NotLocked, true),
                            });

                        }
                    }
                }

                // PlaceIDでソートする
                master.Place.PlaceRecords = master.Place.PlaceRecords.OrderBy(v => v.PlaceId).ToList();
            }

            // Order読み出し
            using (var key = Registry.LocalMachine.OpenSubKey(RegKeyOrder))
            {
                // Order entries are values, not subkeys: each value name is a position number and
                // its DWORD data is an ActionId.
                if (key == null) return null;

                // 値名以下すべて読み出し
                foreach (string subKeyStr in key.GetValueNames())
                {
                    if (uint.TryParse(subKeyStr, out uint subKey))
                    {
                        try
                        {
                            var dw = LoadRegDword(key, subKeyStr);
                            // Values that are missing or not DWORD are skipped rather than
                            // converted, since a null would make ConvertDwordToEnum throw.
                            if (dw == null) continue;

                            var value = ConvertDwordToEnum(LoadRegDword(key, subKeyStr), ActionId.Unknown);
                            // Data that is not a defined ActionId comes back as Unknown and is
                            // dropped, so it never takes a position.
                            if (value != ActionId.Unknown)
                            {
                                // 値読み出し
                                master.Order.ActionOrder.Add((subKey, value));
                            }
                        }
                        catch (Exception)
                        {
                            // なにもしない
                        }
                    }
                }

                // キー番号でソートする
                master.Order.ActionOrder = master.Order.ActionOrder.OrderBy(v => v.Item1).ToList();
            }

            // キー番号の振りなおし
            foreach (((uint,ActionId) item, int i) in master.Order.ActionOrder.Select((item,i)=>(item,i)))
            {
                // After sorting, positions must run 0, 1, 2 and so on without gaps. For keys 0, 1,
                // 3 the mismatch appears at i = 2 and the list is cut to its first two entries;
                // for keys 1, 2 it appears at i = 0 and the list is emptied. Duplicate keys such
                // as 0, 1, 1 are cut the same way at i = 2.
                if (item.Item1 != i)
                {
                    // 振りなおし後の番号列に抜けがある場合、最初の抜けの手前を切り出し
                    // 抜けがない場合でも入れなおしたほうが良いので該当番号手前あるいはすべてを削除し再設定(データは残る)

                    // 範囲外になる場合はエラーになるので クリアして以降 は読み出されない状態を保証
                    if (i == 0)
                    {
                        // A mismatch at position 0 leaves no valid prefix; the emptied list makes
                        // the Any check below return null.
                        master.Order.ActionOrder.Clear();
                        break;
                    }
                    // 順番は必ず昇順なので GetRange()で切り出し可能

                    // Order値の最後尾を除外
                    master.Order.ActionOrder = master.Order.ActionOrder.GetRange(0, i);
                    // Every entry after the first gap is discarded along with it, so only the
                    // first mismatch matters and the loop stops.
                    break;
                }
            }

            // Order値がすべて消えてしまった場合はアクション設定エリア以下等はその他の設定データとしては無効として
            // nullに初期化する
            if (!master.Order.ActionOrder.Any()) return null;

            // Actionエリアの読み出し
            using (var key = Registry.LocalMachine.OpenSubKey(RegKeyAction))
            {
                // LoadActionRecords returns a list sorted by ActionId; it is only read once the
                // Order check above has passed.
                if (key == null) return null;

                // アクションエリアの読み出しメソッドを呼び出す
                master.Action.ActionRecords.AddRange(LoadActionRecords(key));
            }

            // Lockエリアの読み出し
            using (var key = Registry.LocalMachine.OpenSubKey(RegKeyLock))
            {
                // The Lock area is optional: without it, the Master built so far is returned with
                // an empty lock list.
                if (key == null) return master;

                // サブキー以下全て読み出し
                foreach (string locksubKeyStr in key.GetSubKeyNames())
                {
                    // 数値変換可能な場合のみ処理する
                    if (!uint.TryParse(locksubKeyStr, out uint locksubKey)) continue;

                    // Each numeric subkey is a lock cause holding numeric place subkeys; a cause
                    // number that is not a defined PlaceActionLockCause becomes NotLocked.
                    using (var lockSubRegKey = key.OpenSubKey(locksubKeyStr))
                    {
                        var lockPlaceRecords = new List<LockPlaceRecord>();
                        // サブサブキー以下全て読み出し
                        foreach (string lockSubSubKeyStr in lockSubRegKey?.GetSubKeyNames())
                        {
                            // 数値変換可能な場合のみ処理する
                            if (!uint.TryParse(lockSubSubKeyStr, out uint lockSubSubKey)) continue;

                            // Unlike place records, lock place records are not sorted, so they
                            // keep the order GetSubKeyNames returns.
                            using (var lockSubSubRegKey = lockSubRegKey?.OpenSubKey(lockSubSubKeyStr))
                            {
                                // LockPlaceRecord値読み出し
                                lockPlaceRecords.Add(new LockPlaceRecord
                                {
                                    Name = (string)lockSubSubRegKey?.GetValue(RegValueLockRecordName),
                                    PlaceId = lockSubSubKey,
                                    LockedActionID = ConvertDwordToEnum(LoadRegDword(lockSubSubRegKey, RegValueLockRecordLockedActionID), ActionId.Unknown, true),
                                });
                            }
                        }

                        // LockCauseRecord値読み出し
                        master.Lock.LockRecords.Add(new LockCauseRecord
                        {
                            LockCause = ConvertDwordToEnum(locksubKey, PlaceActionLockCause.NotLocked),
                            LockPlaceRecords = lockPlaceRecords
                        });
                    }
                }
            }

            return master;
        }


        /// <summary>
        /// Returns null when the key is null, the value is absent or the value is not a DWORD, so
        /// callers can supply a default with ??.
        /// </summary>
        private uint? LoadRegDword(RegistryKey key, string name)
        {
            if (key == null) return null;

            var valueNames = key.GetValueNames();
            if (!valueNames.Contains(name)) return null;

            if (key.GetValueKind(name) != RegistryValueKind.DWord) return null;

            // The registry returns DWORD data as int; in the default unchecked context, casting
            // through int to uint keeps the bit pattern, so a stored 0xFFFFFFFF (-1 as int) comes
            // back as 4294967295.
            return (uint)(int)key.GetValue(name);
        }

        /// <summary>
        /// Follows the same null rules as LoadRegDword, but accepts only plain String values; an
        /// expandable or multi-string value also yields null.
        /// </summary>
        private string LoadRegString(RegistryKey key, string name)
        {
            if (key == null) return null;

            var valueNames = key.GetValueNames();
            if (!valueNames.Contains(name)) return null;

            if (key.GetValueKind(name) != RegistryValueKind.String) return null;

            return (string)key.GetValue(name);
        }

        // アクションエリアの読み出しを行うサブルーチンメソッド
        private List<ActionRecord> LoadActionRecords(RegistryKey regkey)
        {
            // A null key gives null rather than an empty list.
            if (regkey == null) return null;

            var records = new List<ActionRecord>();
            // サブキー以下全て読み出し

            var actionIDs = regkey.GetSubKeyNames();
            foreach (var actionID in actionIDs)
            {

                // 数値変換可能な場合のみ処理する
                if (!uint.TryParse(actionID, out uint actionIDInt)) continue;

                // Subkey names that are not numbers are skipped; a numeric name that is not a
                // defined ActionId is still kept, recorded as Unknown.
                using (var key = regkey.OpenSubKey(actionID))
                {
                    // アクション値読み出し
                    string program = (string)key?.GetValue(RegValueActionRecordProgram);
                    // Strips surrounding spaces and double quotes, so a stored value of "prog.exe"
                    // with its quotes and a trailing space becomes prog.exe.
                    program = program?.Trim(new[] { ' ', '\"' });
                    records.Add(new ActionRecord
                    {
                        ActionId = ConvertDwordToEnum(actionIDInt, ActionId.Unknown),
                        Name = (string)key?.GetValue(RegValueActionRecordName),
                        Program = program,
                        Arguments = (string)key?.GetValue(RegValueActionRecordArgument),
                        Directory = (string)key?.GetValue(RegValueActionRecordDirectory),
                    });
                }
            }

            // アクションIDソート
            records = records.OrderBy(v => v.ActionId).ToList();

            return records;
        }


        /// <summary> DWORD値を列挙型に変換する </summary>
        private EnumType ConvertDwordToEnum<EnumType>(uint? value, EnumType defaultValue, bool noException = false)
        {
            // Throws ArgumentNullException for a null value; otherwise it reads the enum's defined
            // values as uint and returns the default when none match. For an enum defining 0, 1
            // and 2, input 5 gives the default and input 1 gives the member whose value is 1.
            EnumType convertDwordToEnum(uint? _value, EnumType _defaultValue)
            {
                if (_value == null)
                {
                    throw new ArgumentNullException($"Ui0061: ConvertDwordToEnum...Invalid value {_value}.");
                }

                var enumValues = Enum.GetValues(typeof(EnumType)).Cast<uint>();
                var hasItem = enumValues.Count(v => v == _value.Value);
                if (hasItem == 0) return _defaultValue;

                return (EnumType)Enum.ToObject(typeof(EnumType), _value);
            }

            EnumType retValue;
            // With noException set, any exception from the conversion, including the null case, is
            // replaced by the default; without it, a null value reaches the caller as
            // ArgumentNullException.
            if (noException)
            {
                try
                {
                    retValue = convertDwordToEnum(value, defaultValue);
                }
                catch (Exception)
                {
                    retValue = defaultValue;
                }
            }
            else
            {
                retValue = convertDwordToEnum(value, defaultValue);
            }

            return retValue;
        }

        /// <summary>
        /// Reads the current user's assignments; passing false selects the current-user hive.
        /// </summary>
        public Assign LoadAssign()
        {
            // 製品データの読み出し
            return _loadAssign(false);
        }

        /// <summary>
        /// Reads the machine-wide assignment set under the Wow6432Node path.
        /// </summary>
        public Assign LoadAssignDefault()
        {
            return _loadAssign(true);
        }

        /// <summary>
        /// Builds an Assign from numeric place subkeys, each holding a name, an optional selected
        /// ActionId and its own action subkeys, which LoadActionRecords reads; the result is sorted
        /// by PlaceId.
        /// </summary>
        private Assign _loadAssign(bool isHKLM)
        {
            var assign = new Assign();

            // Assignエリアの読み出し
            RegistryKey regkey = isHKLM ? Registry.LocalMachine.OpenSubKey(RegKeyAssign)
                                        : Registry.CurrentUser.OpenSubKey(RegKeyAssignHKCU);
            // A missing Assign key gives null, not an empty Assign.
            if (regkey == null) return null;

            // サブキー以下全て読み出し
            var placeIDs = regkey.GetSubKeyNames();
            foreach (var placeID in placeIDs)
            {

                // 数値変換可能な場合のみ処理する
                if (!uint.TryParse(placeID, out uint placeIDInt)) continue;

                using (var key = regkey.OpenSubKey(placeID))
                {
                    // Any exception while reading one place skips that place, and the loop moves
                    // on to the next.
                    try
                    {
                        // アクションエリアの読み出しメソッドを呼び出す
                        var actionRecords = LoadActionRecords(key);

                        // アサインレコード値読み出し
                        assign.AssignRecords.Add(new AssignRecord
                        {

                            PlaceId = placeIDInt,
                            Name = LoadRegString(key, RegValueAssignRecordName),
                            SelectedActionId = null,
                            ActionRecords = actionRecords
                        });

                        // アサインされたアクションIDが取得できる場合のみ格納
                        if (LoadRegDword(key, RegValueAssignRecordActionId) != null)
                        {
                            // SelectedActionId stays null when ActionID is absent or not a DWORD;
                            // a DWORD that is not a defined ActionId becomes Unknown.
                            assign.AssignRecords.Last().SelectedActionId = ConvertDwordToEnum(LoadRegDword(key, RegValueAssignRecordActionId), ActionId.Unknown);
                        }
                    }
                    catch
                    {
                        // データ異常の場合は次へ
                        continue;
                    }
                }
            }

            // ソートする
            assign.AssignRecords = assign.AssignRecords.OrderBy(v => v.PlaceId).ToList();

            // データのDispose
            regkey.Dispose();
            // The root key is opened without using, so it is disposed explicitly here, after every
            // subkey has been closed.
            regkey = null;

            return assign;
        }

        /// <summary>
        /// Writes assign as XML, runs the transfer executable and waits for it, then deletes the
        /// file. If serialization fails nothing is run; if the executable is missing, the method
        /// returns before the delete and the file stays in place.
        /// </summary>
        public void SaveAssign(Assign assign)
        {
            // ベースディレクトリを取得する
            var filePath = System.IO.Path.Combine(
                Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), RegTransferDataFile);

            // 作成前にディレクトリがある事を確認する
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePath));

            // シリアライザの作成をしておく
            XmlSerializer serializer = new XmlSerializer(typeof(Assign));

            // レジストリ転写データ作成
            try
            {
                // Overwrites any existing file and writes UTF-8 without a byte order mark.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filePath, false, new UTF8Encoding(false)))
                {
                    serializer.Serialize(sw, assign);
                }

            }
            catch (Exception)
            {
                // データ作成失敗後はレジストリ転写データを作成しない
                return;
            }

            // レジストリ転写モジュールの作成をしておく
            string regTransferModule = GetPathTransferModule();

            // モジュールがない場合はここで終了する
            if (!System.IO.File.Exists(regTransferModule)) return;


            // レジストリ転写モジュール初回読み込み
            System.Diagnostics.Process prc = new System.Diagnostics.Process
            {
                // 出力用の設定
                StartInfo =
                {
                    FileName = "\"" + regTransferModule + "\"",
                    Arguments = "",
                    // 非表示に設定
                    WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                }
            };
            try
            {
                // The executable path is quoted so spaces in it survive, and it runs hidden.
                // WaitForExit blocks until it finishes, so the data file is not deleted while it
                // may still be reading it; exceptions from Start propagate once finally has
                // disposed the process.
                prc.Start();
                prc.WaitForExit();
            }
            finally
            {
                prc.Dispose();
            }

            // レジストリ転写データ削除
            try
            {
                // Delete failures are ignored, since the transfer has already run.
                System.IO.File.Delete(filePath);
            }
            catch (Exception)
            {
                // データ削除失敗後も終わる
            }
        }

        /// <summary>
        /// Removes the XML data file, then runs the transfer executable with no data file present.
        /// File.Delete does not fail on a missing file and a missing folder is caught, so both
        /// cases go on to the run; any other delete failure returns without running it.
        /// </summary>
        public void DeleteAll()
        {

            // ベースディレクトリを取得する
            var filePath = System.IO.Path.Combine(
                Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), RegTransferDataFile);

            // レジストリ転写データ削除
            try
            {
                System.IO.File.Delete(filePath);
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                // データフォルダが無い場合は削除するものが無いので続行する
            }
            catch (Exception)
            {
                // データ削除失敗後もここで終わる
                return;
            }

            // レジストリ転写モジュールの作成をしておく
            string regTransferModule = GetPathTransferModule();

            // モジュールがない場合はここで終了する
            if (!System.IO.File.Exists(regTransferModule)) return;


            // レジストリ転写モジュール初回読み込み
            System.Diagnostics.Process prc = new System.Diagnostics.Process
            {
                // 出力用の設定
                StartInfo =
                {
                    FileName = "\"" + regTransferModule + "\"",
                    Arguments = "",
                    // 非表示に設定
                    WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                }
            };
            try
            {
                // Uses the same hidden, quoted launch as SaveAssign, and blocks until the
                // executable exits.
                prc.Start();
                prc.WaitForExit();
            }
            finally
            {
                prc.Dispose();
            }
        }

        /// <summary>
        /// Availability means only that the transfer executable exists on disk; no registry key is
        /// checked.
        /// </summary>
        public bool IsAvailable()
        {
            return System.IO.File.Exists(GetPathTransferModule());
        }

        /// <summary>
        /// レジストリ転写モジュール名のパスを取得する
        /// </summary>
        /// <returns>レジストリ転写モジュール名のパス</returns>
        private string GetPathTransferModule()
        {
            // The executable path is fixed relative to the 32-bit Program Files folder.
            return System.IO.Path.Combine(
                                        Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86),
                                        RegTransferPath); ;
        }


        #region レジストリデータ
        // Master
        private static readonly string RegKeyMaster = "SOFTWARE\\Wow6432Node\\Lorvolin\\Hotkey\\PButtonKey";
        private static readonly string RegValueMode = "HKLMMode";
        /// <summary>
        /// Stands in when HKLMMode is missing or not a DWORD, while HKCU is used when the value is
        /// not a defined HKLMMode.
        /// </summary>
        private static readonly uint RegValueModeDefaultValue = 0;
        private static readonly HKLMMode RegValueModeDefaultMode = HKLMMode.HKCU;

        // Place
        private static readonly string RegKeyPlace = "SOFTWARE\\Wow6432Node\\Lorvolin\\Hotkey\\PButtonKey\\Place";
        private static readonly string RegValuePlaceSize = "Size";
        private static readonly string RegValuePlaceRecordName = "Name";
        private static readonly string RegValuePlaceRecordType = "Type";
        private static readonly string RegValuePlaceRecordActionLock = "ActionLock";

        // Order
        private static readonly string RegKeyOrder = "SOFTWARE\\Wow6432Node\\Lorvolin\\Hotkey\\PButtonKey\\Order";

        // Action
        private static readonly string RegKeyAction = "SOFTWARE\\Wow6432Node\\Lorvolin\\Hotkey\\PButtonKey\\Action";
        private static readonly string RegValueActionRecordName = "Name";
        private static readonly string RegValueActionRecordProgram = "Program";
        private static readonly string RegValueActionRecordArgument = "Argument";
        private static readonly string RegValueActionRecordDirectory = "Directory";

        // Assign
        private static readonly string RegKeyAssign = "SOFTWARE\\Wow6432Node\\Lorvolin\\Hotkey\\PButtonKey\\Assign";
        /// <summary>
        /// The per-user Assign key has no Wow6432Node segment, unlike every machine-wide key here.
        /// </summary>
        private static readonly string RegKeyAssignHKCU = "SOFTWARE\\Lorvolin\\Hotkey\\PButtonKey\\Assign";
        private static readonly string RegValueAssignRecordName = "Name";
        private static readonly string RegValueAssignRecordActionId = "ActionID";

        // Lock
        private static readonly string RegKeyLock = "SOFTWARE\\Wow6432Node\\Lorvolin\\Hotkey\\PButtonKey\\Lock";
        /// <summary>
        /// Lock place values live two levels down, under Lock, then the cause number, then the
        /// place number.
        /// </summary>
        private static readonly string RegValueLockRecordName = "Name";
        private static readonly string RegValueLockRecordLockedActionID = "LockedActionID";

        // レジストリ転写モジュール
        // WOW6432Node を含まない正しいパス
        // Program Files (x86) 配下のLorvolinフォルダ内に移動されたモジュールのパス
        private static readonly string RegTransferPath
                                            = "Lorvolin\\System Interface Manager\\dtransu61.exe";

        // レジストリ転写データ（SIMユーザフォルダ) ベースディレクトリからの相対パス
        private static readonly string RegTransferDataFile
                                            = "Lorvolin\\SystemInterfaceManager\\dtransu61.xml";

        #endregion
    }
}
