/*
 * Holds per-place working data: PlaceState pairs an AssignRecord with a lock cause and its own
 * copies of lock configurations, while PlaceStateAssigned carries the program launch settings and
 * display texts for one assigned place.
 */
using Dashboard.UiItem.Ui0061.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ui0061
{
	/// <summary>
	/// Assign.AssignRecords の要素を、作業に使用するときに使用するクラス
	/// </summary>
	public class PlaceState
	{
		public AssignRecord AssignRecord { get; }
		public PlaceActionLockCause LockState { get; }
		public List<LockConfig> LockConfigs { get; } = new List<LockConfig>();

		/// <summary>
		/// Leaves AssignRecord null, LockState at its default value and LockConfigs empty.
		/// </summary>
		public PlaceState() { }
		public PlaceState(AssignRecord assignRecord, PlaceActionLockCause lockState, IEnumerable<LockConfig> lockConfigs)
		{
			AssignRecord = assignRecord;
			LockState = lockState;
			lockConfigs.ToList().ForEach(v => { LockConfigs.Add(new LockConfig(v)); }); // 参照が渡されるのを避けるためにコピーコンストラクタを使用する
		}

		public class LockConfig
		{
			public PlaceActionLockCause LockCause { get; set; }
			public ActionId? LockedActionID { get; set; }

			public LockConfig() { }
			public LockConfig(LockConfig src)
			{
				LockCause = src.LockCause;
				LockedActionID = src.LockedActionID;
			}
		}
	}

	public class PlaceStateAssigned
	{
		public bool Available { get; }
		public string ProgramPath { get; }
		public string ProgramName { get; }
		public string ProgramArguments { get; set; }
		public string ProgramWorkingDirectory { get; set; }
		public string DisplayTitle { get; }
		public string DisplaySubTitle { get; }

		public PlaceStateAssigned() { }
		/// <summary>
		/// Sets only availability and leaves every text property null.
		/// </summary>
		public PlaceStateAssigned(bool available) { Available = available; }
		/// <summary>
		/// ProgramName is derived from path, so "C:\Tools\app.exe" gives "app.exe"; only the
		/// arguments and working directory can change after construction.
		/// </summary>
		public PlaceStateAssigned(bool available, string path, string args, string dir, string title, string subtitle)
		{
			Available = available;
			ProgramPath = path;
			ProgramName = Path.GetFileName(path);
			ProgramArguments = args;
			ProgramWorkingDirectory = dir;
			DisplayTitle = title;
			DisplaySubTitle = subtitle;
		}
	}
}
