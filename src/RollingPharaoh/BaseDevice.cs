using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// A device on one cell of the board. PlayerRoll tells it when a block comes over it
    /// (try-enter), comes to rest on it (enter) and leaves it (exit). Every enter keeps how to
    /// reverse what it did, and Undo reverses the latest one, so undo and resurrection restore
    /// the map.
    /// </summary>
    public abstract class BaseDevice : MonoBehaviour
    {
        private Coordinate curCoor;

        private Coordinate[] targets;

        private string info;

        private bool isPlayerOn;

        private readonly Stack<Action> undoActions = new Stack<Action>();

        public Coordinate CurCoor
        {
            get { return curCoor; }
            set { curCoor = value; }
        }

        /// <summary>
        /// The linked cells from the level file; may be null.
        /// </summary>
        protected Coordinate[] Targets
        {
            get { return targets; }
        }

        protected string Info
        {
            get { return info; }
        }

        /// <summary>
        /// A block covers this cell.
        /// </summary>
        protected bool IsPlayerOn
        {
            get { return isPlayerOn; }
        }

        public virtual void Init(DeviceInfo deviceInfo)
        {
            targets = deviceInfo.targets;
            info = deviceInfo.info;
        }

        public void OnPlayerTryEnter()
        {
            isPlayerOn = true;
        }

        public void OnPlayerEnter(PlayerStatus status)
        {
            isPlayerOn = true;
            undoActions.Push(Enter(status));
        }

        public void OnPlayerExit()
        {
            isPlayerOn = false;
        }

        public void Undo()
        {
            if (undoActions.Count > 0)
            {
                Action undo = undoActions.Pop();
                if (undo != null)
                {
                    undo();
                }
            }
        }

        /// <summary>
        /// Does what this device does to a block at rest on it, in the given pose. Returns what
        /// reverses it, or null when nothing needs reversing.
        /// </summary>
        protected abstract Action Enter(PlayerStatus status);

        /// <summary>
        /// Reports the death once, however many devices cause it in one move.
        /// </summary>
        protected void KillPlayer()
        {
            if (!PlayerController.Instance.IsDead)
            {
                GameController.PlayerDie(this);
            }
        }
    }
}
