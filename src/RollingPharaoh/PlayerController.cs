using System.Collections;
using System.Collections.Generic;
using System.Text;
using Albevo.Net;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Root of the pharaoh prefab: the whole block and its two split halves. Takes the rolls the
    /// player asks for, keeps every move so that Undo takes it back (with what the devices did),
    /// and handles death, resurrection, split and recombination.
    /// </summary>
    public class PlayerController : MonoBehaviour
    {
        private static PlayerController instance;

        private static PlayerRoll active;

        [SerializeField]
        private PlayerRoll wholePlayer;

        [SerializeField]
        private PlayerRoll splitOne0;

        [SerializeField]
        private PlayerRoll splitOne1;

        /// <summary>
        /// Marks the half the player moves while the block is split.
        /// </summary>
        [SerializeField]
        private SplitTag splitTag;

        [SerializeField]
        private float rollDuration = 0.3f;

        /// <summary>
        /// Scales the roll time and PlayerRoll's translate times.
        /// </summary>
        [SerializeField]
        private float durationRate = 1f;

        /// <summary>
        /// Seconds between the fall and the death menu.
        /// </summary>
        [SerializeField]
        private float dieMenuDelay = 1f;

        private readonly LostEvents.IntEvent onStepsChanged = new LostEvents.IntEvent();

        /// <summary>
        /// Every move since the start, oldest first. A player's roll is followed by what the
        /// devices made of it (translations, transfers, a split, a recombination).
        /// </summary>
        private readonly List<Move> moves = new List<Move>();

        private bool canInput = true;

        private bool canRoll = true;

        private int rollStep;

        /// <summary>
        /// A death was reported for the last move.
        /// </summary>
        private bool isDead;

        /// <summary>
        /// The block that has fallen (physics on) until resurrection.
        /// </summary>
        private PlayerRoll fallenRoll;

        private bool isUndoing;

        private enum MoveType
        {
            Roll,
            Translate,
            Transfer,
            Split,
            Combine,
        }

        private class Move
        {
            public MoveType type;

            public PlayerRoll roll;

            /// <summary>
            /// Roll: the direction. Translate and Transfer: the cells left and reached. Split:
            /// the splitter's cell.
            /// </summary>
            public RollDirection direction;
            public Coordinate from;
            public Coordinate to;

            /// <summary>
            /// Combine: the half controlled before.
            /// </summary>
            public PlayerRoll lastActive;
        }

        /// <summary>
        /// Null when there is no pharaoh.
        /// </summary>
        public static PlayerController Instance
        {
            get { return instance; }
        }

        public static PlayerRoll Active
        {
            get { return instance != null ? active : null; }
        }

        public bool CanInput
        {
            get { return canInput; }
            set { canInput = value; }
        }

        public bool CanRoll
        {
            get { return canRoll; }
            set { canRoll = value; }
        }

        public int RollStep
        {
            get { return rollStep; }
        }

        public LostEvents.IntEvent OnStepsChanged
        {
            get { return onStepsChanged; }
        }

        public float RollDuration
        {
            get { return rollDuration * durationRate; }
        }

        public float DurationRate
        {
            get { return durationRate; }
        }

        public PlayerRoll WholePlayer
        {
            get { return wholePlayer; }
        }

        public bool IsDead
        {
            get { return isDead; }
        }

        private bool IsBusy
        {
            get { return isUndoing || fallenRoll != null || wholePlayer.IsRolling || splitOne0.IsRolling || splitOne1.IsRolling; }
        }

        private void Awake()
        {
            instance = this;
            active = wholePlayer;
            GameController.onDeath += OnDeath;
        }

        private void OnDestroy()
        {
            GameController.onDeath -= OnDeath;
            if (instance == this)
            {
                instance = null;
                active = null;
            }
        }

        /// <summary>
        /// Rolls the controlled block a quarter turn, when nothing moves and input and rolling
        /// are allowed. The flags let a caller pass over CanInput and CanRoll (hint playback).
        /// </summary>
        public static void SetInput(RollDirection direction, bool ignoreCanInput, bool ignoreCanRoll)
        {
            if (instance != null)
            {
                instance.Roll(direction, ignoreCanInput, ignoreCanRoll);
            }
        }

        /// <summary>
        /// The switch button: control the other half of a split block.
        /// </summary>
        public static void SwitchSplit()
        {
            if (instance != null)
            {
                instance.Switch();
            }
        }

        /// <summary>
        /// Places the whole block standing on a cell at once, with no moves kept.
        /// </summary>
        public void SetToCoordinate(Coordinate coor)
        {
            ResetPlayer();
            wholePlayer.SetCoorTo(coor);
            wholePlayer.AdjustTransform();
        }

        /// <summary>
        /// Drops the whole block onto the start cell, with no moves kept.
        /// </summary>
        public void LandTo(Coordinate coor)
        {
            ResetPlayer();
            wholePlayer.LandTo(coor);
        }

        /// <summary>
        /// Classical mode: the block the death came from falls, and the death menu opens.
        /// </summary>
        public void Die(BaseDevice dieReason)
        {
            if (fallenRoll != null)
            {
                return;
            }

            PlayerRoll victim = dieReason != null ? FindRoll(dieReason.CurCoor) : null;
            fallenRoll = victim != null ? victim : active;
            fallenRoll.AddDieForce();
            SendRecord(false);
            StartCoroutine(OpenDieMenu());
        }

        /// <summary>
        /// Takes back the fatal move at once: the fallen block and the devices return to where
        /// they were before it.
        /// </summary>
        public void Resurrect()
        {
            if (fallenRoll == null)
            {
                return;
            }

            fallenRoll.EnablePhysics(false);
            PlayerRoll revived = null;
            while (moves.Count > 0 && moves[moves.Count - 1].type == MoveType.Translate)
            {
                Move translate = PopMove();
                UndoDeviceAt(translate.to);
                translate.roll.SetCoorTo(translate.from);
                translate.roll.AdjustTransform();
            }

            if (moves.Count > 0 && moves[moves.Count - 1].type == MoveType.Roll)
            {
                revived = PopMove().roll;
                revived.Resurrect();
                SetStep(rollStep - 1);
                Control(revived);
            }

            if (fallenRoll != revived)
            {
                fallenRoll.AdjustTransform(false);
            }

            fallenRoll = null;
            isDead = false;
            GameObject dieMenu = SceneMap.Instance.DieMenu;
            if (dieMenu != null && dieMenu.activeSelf)
            {
                MenuManager.CloseMenu(dieMenu);
            }
        }

        /// <summary>
        /// Takes back the last roll and everything the devices made of it, in reverse order.
        /// </summary>
        public void Undo()
        {
            if (moves.Count == 0 || !canInput || IsBusy)
            {
                return;
            }

            isDead = false;
            isUndoing = true;
            UndoNext();
        }

        /// <summary>
        /// Called after a half's roll: halves side by side, both on floor, become the whole block
        /// lying across their cells.
        /// </summary>
        public void TryCombine()
        {
            if (isDead || !splitOne0.gameObject.activeSelf || !splitOne1.gameObject.activeSelf
                || splitOne0.IsRolling || splitOne1.IsRolling || !splitOne0.IsNeighbourWith(splitOne1)
                || !CanStandAt(splitOne0.CoverCoors0) || !CanStandAt(splitOne1.CoverCoors0))
            {
                return;
            }

            moves.Add(new Move { type = MoveType.Combine, lastActive = active });
            // The halves leave their cells before the whole block covers them.
            splitOne0.gameObject.SetActive(false);
            splitOne1.gameObject.SetActive(false);
            wholePlayer.gameObject.SetActive(true);
            wholePlayer.CombineAt(splitOne0, splitOne1);
            wholePlayer.UndoSplit();
            Control(wholePlayer);
        }

        /// <summary>
        /// A translation device moves the block on its cell to the target cell.
        /// </summary>
        public void Translate(Coordinate from, Coordinate to)
        {
            PlayerRoll roll = FindRoll(from);
            moves.Add(new Move { type = MoveType.Translate, roll = roll, from = from, to = to });
            roll.Translate(to);
        }

        /// <summary>
        /// A transfer device sends the block on its cell to the target cell.
        /// </summary>
        public void Transfer(Coordinate from, Coordinate to)
        {
            PlayerRoll roll = FindRoll(from);
            moves.Add(new Move { type = MoveType.Transfer, roll = roll, from = from, to = to });
            roll.Transfer(to);
        }

        /// <summary>
        /// A split device turns the whole block into two halves on its targets; the first half is
        /// controlled.
        /// </summary>
        public void Split(Coordinate at, Coordinate target0, Coordinate target1)
        {
            moves.Add(new Move { type = MoveType.Split, from = at });
            ShowHalf(splitOne0, target0, null);
            ShowHalf(splitOne1, target1, null);
            wholePlayer.Split(() => wholePlayer.gameObject.SetActive(false));
            Control(splitOne0);
        }

        /// <summary>
        /// The block stands on the goal: it sinks in, input stops and the game is told.
        /// </summary>
        public void Win()
        {
            active.AddVictoryForce();
            canInput = false;
            if (!HintManager.HasUseHint)
            {
                SendRecord(true);
            }

            GameController.Victory();
        }

        private void Roll(RollDirection direction, bool ignoreCanInput, bool ignoreCanRoll)
        {
            if (direction == RollDirection.None || (!canInput && !ignoreCanInput) || (!canRoll && !ignoreCanRoll)
                || isDead || IsBusy)
            {
                return;
            }

            PlayerRoll roll = active;
            if (roll.Roll(ToCoordinate(direction)))
            {
                moves.Add(new Move { type = MoveType.Roll, roll = roll, direction = direction });
                SetStep(rollStep + 1);
            }
        }

        private void Switch()
        {
            if (active.status != PlayerStatus.Split || !canInput || isDead || IsBusy)
            {
                return;
            }

            Control(active == splitOne0 ? splitOne1 : splitOne0);
        }

        /// <summary>
        /// Takes back the newest move; moves that devices made go on to the next one when their
        /// animation ends, and the player's roll ends the undo.
        /// </summary>
        private void UndoNext()
        {
            Move move = PopMove();
            switch (move.type)
            {
                case MoveType.Roll:
                    Control(move.roll);
                    move.roll.UndoRoll(Coordinate.zero - ToCoordinate(move.direction));
                    SetStep(rollStep - 1);
                    StartCoroutine(EndUndo(move.roll));
                    break;
                case MoveType.Translate:
                    UndoDeviceAt(move.to);
                    move.roll.UndoTranslate(move.from, UndoNext);
                    break;
                case MoveType.Transfer:
                    move.roll.UndoTransfer(move.from, UndoNext);
                    break;
                case MoveType.Split:
                    HideHalf(splitOne0);
                    HideHalf(splitOne1);
                    // A recombination since may have moved the whole block: back onto the splitter.
                    wholePlayer.gameObject.SetActive(true);
                    wholePlayer.SetCoorTo(move.from);
                    wholePlayer.AdjustTransform();
                    wholePlayer.UndoSplit(UndoNext);
                    Control(wholePlayer);
                    break;
                case MoveType.Combine:
                    // The whole block leaves the cells before the halves cover them again.
                    wholePlayer.gameObject.SetActive(false);
                    int fading = 2;
                    System.Action faded = () =>
                    {
                        fading--;
                        if (fading == 0)
                        {
                            UndoNext();
                        }
                    };
                    ShowHalf(splitOne0, splitOne0.CoverCoors0, faded);
                    ShowHalf(splitOne1, splitOne1.CoverCoors0, faded);
                    Control(move.lastActive);
                    break;
            }
        }

        private IEnumerator EndUndo(PlayerRoll roll)
        {
            while (roll.IsRolling)
            {
                yield return null;
            }

            isUndoing = false;
        }

        private IEnumerator OpenDieMenu()
        {
            yield return new WaitForSeconds(dieMenuDelay);
            GameObject dieMenu = SceneMap.Instance.DieMenu;
            if (fallenRoll != null && dieMenu != null)
            {
                MenuManager.OpenMenu(dieMenu);
            }
        }

        private Move PopMove()
        {
            Move move = moves[moves.Count - 1];
            moves.RemoveAt(moves.Count - 1);
            return move;
        }

        private void SetStep(int step)
        {
            rollStep = step;
            onStepsChanged.Invoke(rollStep);
        }

        /// <summary>
        /// The controlled block; the split tag follows a controlled half.
        /// </summary>
        private void Control(PlayerRoll roll)
        {
            active = roll;
            if (roll.status == PlayerStatus.Split)
            {
                splitTag.Appear(roll.transform);
            }
            else
            {
                splitTag.Disappear();
            }
        }

        private void ResetPlayer()
        {
            StopAllCoroutines();
            if (fallenRoll != null)
            {
                fallenRoll.EnablePhysics(false);
                fallenRoll = null;
            }

            isDead = false;
            isUndoing = false;
            moves.Clear();
            SetStep(0);
            splitOne0.gameObject.SetActive(false);
            splitOne1.gameObject.SetActive(false);
            if (!wholePlayer.gameObject.activeSelf)
            {
                // It was faded out by a split.
                wholePlayer.gameObject.SetActive(true);
                wholePlayer.FadeOut();
            }

            wholePlayer.transform.localRotation = Quaternion.identity;
            Control(wholePlayer);
        }

        /// <summary>
        /// A half appears on a cell and fades in; onComplete runs when it can move.
        /// </summary>
        private static void ShowHalf(PlayerRoll half, Coordinate coor, System.Action onComplete)
        {
            half.gameObject.SetActive(true);
            half.SetCoorTo(coor);
            half.AdjustTransform();
            half.Split(onComplete);
        }

        private static void HideHalf(PlayerRoll half)
        {
            half.UndoSplit(() => half.gameObject.SetActive(false));
        }

        private static void UndoDeviceAt(Coordinate coor)
        {
            BaseDevice device = SceneMap.Instance.GetDevice(coor);
            if (device != null)
            {
                device.Undo();
            }
        }

        private static bool CanStandAt(Coordinate coor)
        {
            BaseDevice device = SceneMap.Instance.GetDevice(coor);
            return device != null && !(device is IMachine && !(device as IMachine).CurStatus);
        }

        /// <summary>
        /// The shown block covering a cell, or null.
        /// </summary>
        private PlayerRoll FindRoll(Coordinate coor)
        {
            foreach (PlayerRoll roll in new[] { wholePlayer, splitOne0, splitOne1 })
            {
                if (roll.gameObject.activeSelf && (roll.CoverCoors0 == coor || (roll.isLying && roll.CoverCoors1 == coor)))
                {
                    return roll;
                }
            }

            return null;
        }

        private void OnDeath(LevelInfo levelInfo)
        {
            isDead = true;
        }

        /// <summary>
        /// Classical levels only: a victory's rolls go to the best-steps records, a death's to the
        /// play records (BreakMinStepNB in the scene, if any).
        /// </summary>
        private void SendRecord(bool isVictory)
        {
            int level;
            BreakMinStepNB recorder = FindObjectOfType<BreakMinStepNB>();
            if (recorder == null || !int.TryParse(GameController.MapName, out level))
            {
                return;
            }

            if (isVictory)
            {
                recorder.SendNewMinStep(level, rollStep, GetRollRecord());
            }
            else
            {
                recorder.SendPlayProcess(level, true, GetRollRecord());
            }
        }

        /// <summary>
        /// The player's rolls kept now, one letter each (U, D, L, R), and S where the rolling half
        /// of a split block changes, as PassRoll text has it.
        /// </summary>
        private string GetRollRecord()
        {
            StringBuilder record = new StringBuilder();
            PlayerRoll controlled = wholePlayer;
            foreach (Move move in moves)
            {
                if (move.type == MoveType.Split)
                {
                    controlled = splitOne0;
                }
                else if (move.type == MoveType.Combine)
                {
                    controlled = wholePlayer;
                }
                else if (move.type == MoveType.Roll)
                {
                    if (move.roll != controlled)
                    {
                        record.Append('S');
                        controlled = move.roll;
                    }
                    record.Append(move.direction.ToString()[0]);
                }
            }

            return record.ToString();
        }

        private static Coordinate ToCoordinate(RollDirection direction)
        {
            switch (direction)
            {
                case RollDirection.Up:
                    return Coordinate.up;
                case RollDirection.Down:
                    return Coordinate.down;
                case RollDirection.Left:
                    return Coordinate.left;
                case RollDirection.Right:
                    return Coordinate.right;
                default:
                    return Coordinate.zero;
            }
        }
    }
}
