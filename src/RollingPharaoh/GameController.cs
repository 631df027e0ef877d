/*
 * Forwards game actions to the active GameModeAction and, for most of them, then raises a matching
 * event with LevelInfo.CurLevel for outside listeners. The active mode is looked up in ModeDic by
 * CurModeType, and switching calls OnModeOut on the old mode before OnModeIn on the new one. Paths
 * and the map name also come from the active mode, and the helpers combine them to load layouts
 * and pass records.
 */
using System;
using System.Collections.Generic;
using Albevo;
using UnityEngine;
using Object = UnityEngine.Object;
//GameController
//游戏控制器
//暴露所有外联方法
//调用各种模式实现
namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// 游戏控制器
    /// 提供能影响各类模式的接口
    /// </summary>
    public static class GameController
    {
		/// <summary>
		/// One shared instance per mode type, so switching back to a type reuses the same object
		/// and any state it holds; a type missing here throws KeyNotFoundException.
		/// </summary>
		static readonly Dictionary<GameModeType, GameModeAction> ModeDic = new Dictionary<GameModeType, GameModeAction>
		{
			{ GameModeType.Classical, new ClassicalMode() },
			{ GameModeType.EditorTest, new EditorTestMode() },
			{ GameModeType.MoreMap, new MoreMapMode() },
		};

		/// <summary>
		/// Optional listeners, each invoked after the active mode has handled the matching call.
		/// </summary>
		public static Action<LevelInfo> onLevelStart {get; set;}
		public static Action<LevelInfo> onDeath { get; set; }
		public static Action<LevelInfo> onRefuseResurrect { get; set; }
		public static Action<LevelInfo> onResurrect { get; set; }
		public static Action<LevelInfo> onVictory { get; set; }
		public static Action<LevelInfo> onRestart { get; set; }

		static GameModeType curModeType;
		static GameModeAction curMode;
		/// <summary>
		/// 当前模式类型
		/// </summary>
		public static GameModeType CurModeType
		{
			get { return curModeType; }
			set
			{
				// Assigning the current type again does nothing, so the mode's OnModeIn is not
				// re-run.
				if (curModeType != value)
				{
					curModeType = value;
					CurMode = ModeDic[value];
				}
			}
		}
		/// <summary>
		/// 当前模式
		/// </summary>
		public static GameModeAction CurMode
		{
			get
			{
				// A missing mode is requested as Classical through the CurModeType setter, which
				// only switches when Classical differs from the stored type.
				if (curMode == null)
					CurModeType = GameModeType.Classical;
				return curMode;
			}
			private set
			{
				if (curMode != value)
				{
					// The old mode is notified before the new one enters; the first switch has no
					// old mode to notify.
					if (curMode != null) curMode.OnModeOut();
					curMode = value;
					curMode.OnModeIn();
				}
			}
		}
		public static bool IsResources { get { return CurMode.IsResources; } }
		public static string LayoutDirPath { get { return CurMode.LayoutDirPath; } }
		public static string PassRollPath { get { return CurMode.PassRollPath; } }
		public static string MapName { get { return CurMode.MapName; } }

		/// <summary>
		/// Plain concatenation, so the directory path must end with its separator; in MoreMapMode
		/// at level 3 this gives "ScenesLayout_Bytes/3".
		/// </summary>
		public static string CurLayoutPath { get { return LayoutDirPath + MapName; } }
		public static string CurPassRollPath { get { return PassRollPath + MapName; } }

		//-------------------------------------------------------------------------
		//游戏控制方法
		/// <summary>
		/// 游戏初始化
		/// onVictory,如果不为空，则使用一个自定义的胜利事件
		/// </summary>
		public static void GameInit(string newMapName, SceneInfo sceneInfo = null, Action onVictory = null)
		{
			CurMode.OnGameInit(newMapName, sceneInfo, onVictory);
		}
		/// <summary>
		/// 游戏开始
		/// </summary>
		public static void GameStart()
		{
			CurMode.OnGameStart();
			if (onLevelStart != null) onLevelStart(LevelInfo.CurLevel);
		}
		/// <summary>
		/// 玩家死亡
		/// </summary>
		public static void PlayerDie(BaseDevice dieReason = null)
		{
			CurMode.OnPlayerDie(dieReason);
			if (onDeath != null) onDeath(LevelInfo.CurLevel);
		}

		/// <summary>
		/// 拒绝复活
		/// </summary>
		public static void RefuseResurrect()
		{
			CurMode.OnRefuseResurrect();
			if (onRefuseResurrect != null) onRefuseResurrect(LevelInfo.CurLevel);
		}

		/// <summary>
		/// 玩家复活
		/// </summary>
		public static void PlayerResurrect()
		{
			CurMode.OnPlayerResurrect();
			if (onResurrect != null) onResurrect(LevelInfo.CurLevel);
		}

		/// <summary>
		/// 胜利
		/// </summary>
		public static void Victory()
		{
			CurMode.OnVictory();
			// Listeners are not told of a victory reached after using a hint, though the mode's
			// OnVictory still runs.
			if (!HintManager.HasUseHint && onVictory != null) onVictory(LevelInfo.CurLevel);
		}

		/// <summary>
		/// 重新开始
		/// </summary>
		public static void Restart()
		{
			// The scene is reloaded first, and onRestart then fires without any call into the
			// active mode.
			MySceneManager.Reload();
			if (onRestart != null) onRestart(LevelInfo.CurLevel);
		}

		#region 辅助方法
		/// <summary>
		/// 读取场景详细信息
		/// </summary>
		public static SceneInfo LoadSceneInfo()
		{
			return LoadSceneInfo(CurLayoutPath, IsResources);
		}
		/// <summary>
		/// 读取场景详细信息
		/// </summary>
		public static SceneInfo LoadSceneInfo(string path, bool isResources)
		{
			if (isResources)
			{
				// Returns null when the asset or its bytes are missing, or when the deserialized
				// object is not a SceneInfo.
				TextAsset resObj = Resources.Load<TextAsset>(path);
				if (resObj != null)
				{
					byte[] bytes = resObj.bytes;
					if (bytes != null)
					{
						return DataSaver.FromBytes(bytes) as SceneInfo;
					}
				}
			}
			else
			{
				return DataSaver.LoadData<SceneInfo>(path);
			}
			return null;
		}
		public static int GetMinStep()
		{
			return PassRollSaver.GetMinStep(MapName);
		}
		public static PassRollSaver.LevelPassData GetPassRoll()
		{
			return PassRollSaver.LoadData(MapName);
		}
		public static int GetPassStep()
		{
			int passLevel;
			// Only numeric map names have a stored pass step: "12" reads UserData.GetPassStep(12),
			// while a name like "abc" gives 0.
			if (int.TryParse(MapName, out passLevel))
			{
				return UserData.GetPassStep(passLevel);
			}
			else
			{
				return 0;
			}
		}
		#endregion
	}
}
