/*
 * Base for the modes GameController switches between: each mode must supply whether it loads from
 * Resources, its layout and pass-record directories and a map name, while the lifecycle hooks
 * default to doing nothing, so a mode overrides only those it needs.
 */
using System;
namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// 游戏模式抽象
    /// </summary>
    public abstract class GameModeAction
    {
        public abstract bool IsResources { get; }
        public abstract string LayoutDirPath { get; }
        public abstract string PassRollPath { get; }
        public abstract string MapName { get; set; }

        public virtual void OnModeIn() { }
        public virtual void OnModeOut() { }
        public virtual void OnGameInit(string newMapName, SceneInfo sceneInfo = null, Action onVictory = null) { }
        public virtual void OnGameStart() { }
        public virtual void OnPlayerDie(BaseDevice dieReason = null) { }
        public virtual void OnRefuseResurrect() { }
        public virtual void OnPlayerResurrect() { }
        public virtual void OnVictory() { }
    }
}
