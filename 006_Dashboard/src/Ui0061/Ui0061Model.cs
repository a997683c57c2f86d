/*
 * Keeps the master and assignment configuration as reactive properties and applies edits through
 * an IDataStore. LoadConfig must run before the setters, because SetActionId and SetActionRecord
 * change the loaded Assign.Value and then save the whole assignment. In HKCU mode the default
 * assignment is merged with the user's saved one when their place ids line up. The Async variants
 * run the synchronous methods on the thread pool.
 */
using Dashboard.UiItem.Ui0061.Data;
using Dashboard.UiItem.Ui0061.DataStore;
using MvvmCommon;
using System;
using System.Linq;
using System.Threading.Tasks;
using UserExtension.Utility;

namespace Ui0061
{
	public class Ui0061Model
	{
		private readonly IDataStore Store;

		public ReactiveProperty<Master> Master { get; }
		public ReactiveProperty<Assign> Assign { get; }

		public Ui0061Model(IDataStore store)
		{
			this.Store = store;
			this.Master = new ReactiveProperty<Master>(DispatchType.CalledThread);
			this.Assign = new ReactiveProperty<Assign>(DispatchType.CalledThread);
		}

		public void LoadConfig()
		{
			// If either the master or the default assignment fails to load, nothing is published
			// and both properties keep their previous values.
			var master = Store.LoadMaster(); if (master == null) { return; }
			var assign = Store.LoadAssignDefault(); if (assign == null) { return; }

			foreach (var ar in assign.AssignRecords)
			{
				ar.ActionRecords = Helper.ComplementActionRecords(master.Action.ActionRecords, ar.ActionRecords);
			}

			// A selected action that is null or not among the record's action ids is replaced with
			// ActionId.Unknown.
			foreach (var ar in assign.AssignRecords)
			{
				if (ar.SelectedActionId != null)
				{
					if (ar.ActionRecords.Select(v => v.ActionId).Contains(ar.SelectedActionId.Value) == true)
					{
						continue;
					}
				}

				ar.SelectedActionId = ActionId.Unknown;
			}

			Assign userDefinedAssign = null;
			if (master.Mode == HKLMMode.HKCU)
			{
				userDefinedAssign = Store.LoadAssign();
			}
			if (userDefinedAssign?.AssignRecords != null)
			{
				// Template places missing from the user assignment are added as copies, then the
				// list is sorted by PlaceId so that it can be compared by position.
				foreach (var ar in assign.AssignRecords)
				{
					var tmp = userDefinedAssign.AssignRecords.FirstOrDefault(v => v.PlaceId == ar.PlaceId);
					if (tmp == null)
					{
						userDefinedAssign.AssignRecords.Add(new AssignRecord(ar));
					}
				}
				userDefinedAssign.AssignRecords = userDefinedAssign.AssignRecords.OrderBy(v => v.PlaceId).ToList();
			}

			// 個々のテンプレートファイルが更新された場合＞存在しているユーザー定義ファイルと置き換える
			if (userDefinedAssign?.AssignRecords == null)
			{
				userDefinedAssign = null;
			}
			else
			{
				// The user assignment is discarded unless each template record's PlaceId equals
				// the one at the same index; for template 1,2,3, a sorted user list 1,2,3,5 passes
				// while 0,1,2,3 fails at index 0. Indexing cannot overrun, because every template
				// place was added above.
				for (var ix = 0; ix < assign.AssignRecords.Count(); ix++)
				{
					var ar = assign.AssignRecords[ix];
					if (userDefinedAssign.AssignRecords[ix].PlaceId != ar.PlaceId)
					{
						userDefinedAssign = null; // エラーとする
						break;
					}
				}
			}

			if (userDefinedAssign == null)
			{
				userDefinedAssign = assign;
			}
			else
			{
				userDefinedAssign = Helper.ComplementAssign(assign, userDefinedAssign);
			}

			// Repeated on the final assignment, which may come from the user's saved data.
			foreach (var ar in userDefinedAssign.AssignRecords)
			{
				if (ar.SelectedActionId != null)
				{
					if (ar.ActionRecords.Select(v => v.ActionId).Contains(ar.SelectedActionId.Value) == true)
					{
						continue;
					}
				}

				ar.SelectedActionId = ActionId.Unknown;
			}

			this.Master.Value = master;
			this.Assign.Value = userDefinedAssign;
		}

		public async Task LoadConfigAsync()
		{
			using (var run = Task.Run(() => { LoadConfig(); }))
			{
				await run;
			}
		}

		/// <summary>
		/// True only when a user assignment is stored, the master loads and its mode is HKCU.
		/// </summary>
		public bool IsConfigCostomized()
		{
			if (Store.LoadAssign() == null)
			{
				return false;
			}

			var master = Store.LoadMaster();
			if (master == null)
			{
				return false;
			}
			if (master.Mode != HKLMMode.HKCU)
			{
				return false;
			}

			return true;
		}

		public bool SetDefault()
		{
			if (!IsConfigCostomized())
			{
				return true;
			}

			// Returns whether the customization is gone after everything in the store is deleted.
			Store.DeleteAll();

			return !IsConfigCostomized();
		}

		public async Task<bool> SetDefaultAsync()
		{
			var ret = false;

			using (var run = Task.Run(() => { return SetDefault(); }))
			{
				ret = await run;
			}

			return ret;
		}

		/// <summary>
		/// Requires a loaded Assign and a record for placeId; otherwise Find yields null and the
		/// assignment throws.
		/// </summary>
		public ActionId SetActionId(uint placeId, ActionId actionId)
		{
			var assign = Assign.Value;
			assign.AssignRecords.Find(v => v.PlaceId == placeId).SelectedActionId = actionId;
			SaveConfig(assign);

			return actionId;
		}

		public async Task<ActionId> SetActionIdAsync(uint placeId, ActionId actionId)
		{
			var ret = ActionId.Unknown;

			using (var run = Task.Run(() => { return SetActionId(placeId, actionId); }))
			{
				ret = await run;
			}

			return ret;
		}

		public void SetActionRecord(uint placeId, ActionId actionId, string path, string arguments, string workingDir)
		{
			var IsValidPath = new Func<string, bool>((_path) => 
			{
				// ActionId.ExecuteProgram 時に、ファイルの存在確認する
				if (actionId == ActionId.ExecuteProgram)
				{
					// Only relative paths have environment variables expanded before the existence
					// check, and the stored path stays as given.
					if (!System.IO.Path.IsPathRooted(_path))
					{
						_path = Environment.ExpandEnvironmentVariables(_path);
					}
					return System.IO.File.Exists(_path);
				}

				// 通過
				return true;
			});

			// The exception is thrown before anything is changed or saved.
			if (!IsValidPath(path))
			{
				throw new Exception("invalid program path");
			}

			var assign = Assign.Value;
			var ar = assign.AssignRecords.Find(v => v.PlaceId == placeId).ActionRecords.Find(v => v.ActionId == actionId);
			ar.Program = path;
			ar.Arguments = arguments;
			ar.Directory = workingDir;
			SaveConfig(assign);
		}

		public async Task SetActionRecordAsync(uint placeId, ActionId actionId, string path, string arguments, string workingDir)
		{
			using (var run = Task.Run(() => { SetActionRecord(placeId, actionId, path, arguments, workingDir); }))
			{
				await run;
			}
		}

		private void SaveConfig(Assign assign)
		{
			Store.SaveAssign(assign);
		}
	}

}
