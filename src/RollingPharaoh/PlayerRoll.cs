/*
 * Moves a block-shaped player over grid cells and tells the device on each cell when the player
 * leaves it, nears it and lands on it. Which cells are covered lives in coverCoors: standing or
 * split pieces use only index 0, while a lying piece uses both. Roll starts a coroutine that tips
 * the block 90° about an edge. GetRotatePoint updates coverCoors and the stance before the
 * animation, and SaveCoverCoors stores the old pose in lastRecord first, so old cells get exit and
 * new cells get entry calls mid-roll. isRolling is the busy flag shared by every movement, and
 * lastRecord lets Resurrect put the old pose back.
 */
using System;
using System.Collections;
using Dalrero.Generic;
using DG.Tweening;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class PlayerRoll : MonoBehaviour
    {
        /// <summary>
        /// force scales the sideways kick given to a lying player on death, and upForce (times
        /// RootScale) is its vertical part.
        /// </summary>
        private const float force = 7f;

        private const float upForce = 10f;

        /// <summary>
        /// A roll notifies old cells of exit once past 30° and new cells of a tentative enter once
        /// past 45°.
        /// </summary>
        private const float tryEnterAngle = 45f;

        private const float exitAngle = 30f;

        [SerializeField]
        private bool isSplitOne = false;

        private bool isRolling = false;

        private StatusRecord lastRecord;

        [SerializeField]
        private bool isStanding = true;

        [SerializeField]
        private float gravityOnLand = 10f;

        [SerializeField]
        private float translateDuration = 0.2f;

        [SerializeField]
        private float fadeTime = 0.5f;

        [SerializeField]
        private float translateWaitTime = 0.2f;

        [SerializeField]
        private float landHeight = 10f;

        /// <summary>
        /// Index 1 is only read while lying, so it may hold an old value when standing or split.
        /// </summary>
        private Coordinate[] coverCoors = new Coordinate[2];

        /// <summary>
        /// Read again for each roll, whereas the translate times are scaled once in Start.
        /// </summary>
        private float rotateDuration => PlayerController.Instance.RollDuration;

        public float LandHeight
        {
            get
            {
                return landHeight;
            }
            set
            {
                landHeight = value;
            }
        }

        public PlayerStatus status
        {
            get
            {
                if (isSplitOne)
                {
                    return PlayerStatus.Split;
                }

                return isStanding ? PlayerStatus.Standing : PlayerStatus.Lying;
            }
        }

        public Coordinate CoverCoors0 => coverCoors[0];

        public Coordinate CoverCoors1 => coverCoors[1];

        public float StandHeight => standHeight;

        private float standHeight
        {
            get
            {
                // A split piece stands at half this height.
                float magnitude = Coordinate.up.ToDirection().magnitude;
                return isSplitOne ? (magnitude / 2f) : magnitude;
            }
        }

        public bool isLying => !isStanding && !isSplitOne;

        public bool IsRolling => isRolling;

        public Material PharaohMaterial => GetComponentInChildren<MeshRenderer>().material;

        private void Start()
        {
            // Scales both times once. Running Start again would scale them again.
            float durationRate = PlayerController.Instance.DurationRate;
            translateDuration *= durationRate;
            translateWaitTime *= durationRate;

        }

        /// <summary>
        /// Returns false and does nothing while any movement is running. Otherwise it marks the
        /// player busy and starts the roll.
        /// </summary>
        public bool Roll(Coordinate coorDir)
        {
            if (isRolling)
            {
                return false;
            }

            isRolling = true;

            if (this != null)
            {
                StartCoroutine(Rolling(coorDir));
            }

            return true;
        }

        private IEnumerator Rolling(Coordinate coorDir)
        {
            SaveCoverCoors();
            // Must run after SaveCoverCoors, because GetRotatePoint overwrites coverCoors and the
            // stance.
            Vector3 rotatePoint = GetRotatePoint(coorDir);
            Vector3 halfStep = coorDir.ToDirection() * 0.5f;
            // A horizontal axis perpendicular to the move direction.
            Vector3 rotateAxis = new Vector3(halfStep.z, 0f, -halfStep.x);
            bool isTryEnter = false;
            bool isExit = false;
            AnimationCurve curve = CurveData.Instance.PlayerRollCurve;
            float curTime = 0f;
            float duration = rotateDuration;
            float lastAngle = 0f;
            // Stops only when the full time has passed and the full 90° has been applied. The
            // angle is clamped so the total never passes 90°. For example, with lastAngle 80 and a
            // curve value of 1.05, curAngle is 94.5 but deltaAngle is min(14.5, 10) = 10.
            while (curTime < duration || lastAngle < 90f)
            {
                curTime += Time.deltaTime;
                float curValue = curve.Evaluate(curTime / duration);
                if (curTime >= duration)
                {
                    curValue = 1f;
                }

                float curAngle = 90f * curValue;
                float deltaAngle = Mathf.Min(curAngle - lastAngle, 90f - lastAngle);
                lastAngle += deltaAngle;
                transform.RotateAround(rotatePoint, rotateAxis, deltaAngle);
                if (!isExit && curAngle > exitAngle)
                {
                    isExit = true;
                    ExitCoverCoors();
                }

                if (!isTryEnter && curAngle > tryEnterAngle)
                {
                    isTryEnter = true;
                    TryEnterCoverCoors();
                }

                yield return null;
            }

            // The full enter only happens once the roll has finished. A split piece then asks the
            // controller to try recombining.
            isRolling = false;
            TriggerCoverCoors();
            if (isSplitOne)
            {
                PlayerController.Instance.TryCombine();
            }
        }

        public bool UndoRoll(Coordinate coorDir)
        {
            if (isRolling)
            {
                return false;
            }

            isRolling = true;
            if (this != null)
            {
                StartCoroutine(UndoRolling(coorDir));
            }

            return true;
        }

        /// <summary>
        /// Runs the same motion as Rolling, except it first calls Undo on the devices under the new
        /// position, and it does not trigger or combine at the end.
        /// </summary>
        private IEnumerator UndoRolling(Coordinate coorDir)
        {
            SaveCoverCoors();
            DoSomethingAtCoverCoors(UndoDevice);
            Vector3 rotatePoint = GetRotatePoint(coorDir);
            Vector3 halfStep = coorDir.ToDirection() * 0.5f;
            Vector3 rotateAxis = new Vector3(halfStep.z, 0f, -halfStep.x);
            bool isTryEnter = false;
            bool isExit = false;
            AnimationCurve curve = CurveData.Instance.PlayerRollCurve;
            float curTime = 0f;
            float duration = rotateDuration;
            float lastAngle = 0f;
            while (curTime < duration || lastAngle < 90f)
            {
                curTime += Time.deltaTime;
                float curValue = curve.Evaluate(curTime / duration);
                if (curTime >= duration)
                {
                    curValue = 1f;
                }

                float curAngle = 90f * curValue;
                float deltaAngle = Mathf.Min(curAngle - lastAngle, 90f - lastAngle);
                lastAngle += deltaAngle;
                transform.RotateAround(rotatePoint, rotateAxis, deltaAngle);
                if (!isExit && curAngle > exitAngle)
                {
                    isExit = true;
                    ExitCoverCoors();
                }

                if (!isTryEnter && curAngle > tryEnterAngle)
                {
                    isTryEnter = true;
                    TryEnterCoverCoors();
                }

                yield return null;
            }

            isRolling = false;
        }

        /// <summary>
        /// Works out the next cells and stance as well as the pivot, and plays the roll sound. The
        /// default pivot is the bottom edge half a step from cell 0 toward the move direction.
        /// Rolling a lying block along its length stands it up. For example, with cells (0,0) and
        /// (1,0) and direction (1,0), dot is 1, so the pivot is cell 1's far edge and the block
        /// stands on (2,0); with direction (-1,0) it stands on (-1,0).
        /// </summary>
        private Vector3 GetRotatePoint(Coordinate coorDir)
        {
            Coordinate along = coverCoors[1] - coverCoors[0];
            Vector3 halfStep = coorDir.ToDirection() * 0.5f;
            Vector3 result = coverCoors[0].ToVector3() + halfStep;
            int dot = Coordinate.Dot(coorDir, along);
            if (isLying && dot != 0)
            {
                Vector3 farPivot = coverCoors[1].ToVector3() + halfStep;
                if (dot > 0)
                {
                    result = farPivot;
                    coverCoors[0] = coverCoors[1] + coorDir;
                }
                else
                {
                    coverCoors[0] += coorDir;
                }

                isStanding = true;
            }
            else
            {
                // Sideways, a lying block shifts both cells. A standing block tips flat: from
                // (0,0) with direction (1,0) it covers (1,0) and (2,0).
                coverCoors[0] += coorDir;
                coverCoors[1] += coorDir;
                if (isStanding)
                {
                    coverCoors[1] = coverCoors[0] + coorDir;
                }

                isStanding = false;
            }

            AudioData.PlayAudio("Roll");
            return result;
        }

        public void SaveCoverCoors()
        {
            lastRecord = new StatusRecord(isStanding, coverCoors[0], coverCoors[1], transform.rotation);
        }

        /// <summary>
        /// Cell 1 is included only while lying, which excludes split pieces.
        /// </summary>
        private void DoSomethingAtCoverCoors(Action<Coordinate> action)
        {
            action(coverCoors[0]);
            if (isLying)
            {
                action(coverCoors[1]);
            }
        }

        private void DoSomethingAtLastCoverCoors(Action<Coordinate> action)
        {
            // Uses the stance from lastRecord rather than the current one, so the exit goes to the
            // cells that were covered before the roll.
            action(lastRecord.coverCoor0);
            if (!isSplitOne && !lastRecord.isStanding)
            {
                action(lastRecord.coverCoor1);
            }
        }

        private void TryEnterCoverCoors()
        {
            DoSomethingAtCoverCoors(TryEnter);
        }

        private void TryEnter(Coordinate coor)
        {
            BaseDevice device = Singleton<SceneMap>.Instance.GetDevice(coor);
            if (device != null)
            {
                device.OnPlayerTryEnter();
            }
        }

        private void TriggerCoverCoors()
        {
            DoSomethingAtCoverCoors(Trigger);
        }

        /// <summary>
        /// A covered cell with no device kills the player, reported once however many there are.
        /// </summary>
        private void Trigger(Coordinate coor)
        {
            BaseDevice device = Singleton<SceneMap>.Instance.GetDevice(coor);
            if (device != null)
            {
                device.OnPlayerEnter(status);
            }
            else if (!PlayerController.Instance.IsDead)
            {
                GameController.PlayerDie();
            }
        }

        private void ExitCoverCoors()
        {
            DoSomethingAtLastCoverCoors(ExitFrom);
        }

        private void ExitFrom(Coordinate coor)
        {
            BaseDevice device = Singleton<SceneMap>.Instance.GetDevice(coor);
            if (device != null)
            {
                device.OnPlayerExit();
            }
        }

        /// <summary>
        /// Turns on physics. A lying block with exactly one unsupported cell gets an instant
        /// velocity toward that end plus an upward push; when both or neither cell is supported the
        /// kick is zero.
        /// </summary>
        public void AddDieForce()
        {
            EnablePhysics();
            if (isLying)
            {
                BaseDevice device0 = Singleton<SceneMap>.Instance.GetDevice(coverCoors[0]);
                BaseDevice device1 = Singleton<SceneMap>.Instance.GetDevice(coverCoors[1]);
                Vector3 kick = Vector3.zero;
                if (CantStandAt(device0) && !CantStandAt(device1))
                {
                    kick = (coverCoors[0] - coverCoors[1]).ToDirection() * force + new Vector3(0f, upForce * SceneMap.RootScale);
                }
                else if (!CantStandAt(device0) && CantStandAt(device1))
                {
                    kick = (coverCoors[1] - coverCoors[0]).ToDirection() * force + new Vector3(0f, upForce * SceneMap.RootScale);
                }

                Rigidbody rb = GetComponent<Rigidbody>();
                if (rb != null)
                {
                    rb.AddForce(kick, ForceMode.VelocityChange);
                }
            }
        }

        public void AddVictoryForce()
        {
            EnablePhysics();
        }

        private static bool CantStandAt(BaseDevice device)
        {
            // A cell gives no support when it has no device, or when its device is an IMachine
            // whose CurStatus is false.
            return device == null || (device is IMachine && !(device as IMachine).CurStatus);
        }

        /// <summary>
        /// Sends exit to the current cells before moving. Only cell 0 is set; a whole piece becomes
        /// standing, and a split piece's stance is left as it is.
        /// </summary>
        public void SetCoorTo(Coordinate coor)
        {
            DoSomethingAtCoverCoors(ExitFrom);
            coverCoors[0] = coor;
            if (!isSplitOne)
            {
                isStanding = true;
            }
        }

        /// <summary>
        /// Lies across the two halves' cells, then AdjustTransform places it and sends try-enter.
        /// </summary>
        public void CombineAt(PlayerRoll splitOne0, PlayerRoll splitOne1)
        {
            AudioData.PlayAudio("Split");
            coverCoors[0] = splitOne0.coverCoors[0];
            coverCoors[1] = splitOne1.coverCoors[0];
            isStanding = false;
            AdjustTransform();
        }

        public void Translate(Coordinate targetCoor)
        {
            SetCoorTo(targetCoor);
            Vector3 targetPos = targetCoor.ToVector3() + new Vector3(0f, standHeight);
            StartCoroutine(Translating(targetPos));
            AudioData.PlayAudioAsync("Translation");
        }

        private IEnumerator Translating(Vector3 targetPos)
        {
            isRolling = true;
            // Covers 3 * RootScale units in one translateDuration. It stops within 0.01 of the
            // target and then snaps onto it.
            float speed = 3f * SceneMap.RootScale / translateDuration;
            while ((transform.position - targetPos).sqrMagnitude > 0.0001f)
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
                yield return null;
            }

            transform.position = targetPos;
            TriggerCoverCoors();
            // Stays busy a little longer when a hint has been used.
            if (HintManager.HasUseHint)
            {
                yield return new WaitForSeconds(translateWaitTime);
            }

            isRolling = false;
        }

        public void UndoTranslate(Coordinate targetCoor, Action onComplete = null)
        {
            SetCoorTo(targetCoor);
            Vector3 targetPos = targetCoor.ToVector3() + new Vector3(0f, standHeight);
            StartCoroutine(UndoTranslating(targetPos, onComplete));
            AudioData.PlayAudioAsync("Translation");
        }

        /// <summary>
        /// Moves like Translating but sends no trigger, then calls onComplete once it is no longer
        /// busy.
        /// </summary>
        private IEnumerator UndoTranslating(Vector3 targetPos, Action onComplete = null)
        {
            isRolling = true;
            float speed = 3f * SceneMap.RootScale / translateDuration;
            while ((transform.position - targetPos).sqrMagnitude > 0.0001f)
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
                yield return null;
            }

            transform.position = targetPos;
            isRolling = false;
            onComplete?.Invoke();
        }

        public void Transfer(Coordinate targetCoor, Action onComplete = null)
        {
            isRolling = true;
            AudioData.PlayAudio("Transfer");
            SetCoorTo(targetCoor);
            Material material = PharaohMaterial;
            string shaderName = material.shader.name;
            // The transparent shader lets the alpha fade show. The original shader is found again
            // by name once the fade ends.
            material.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
            // The zero-length fade sets alpha to 1 at once. The piece then fades to 0, jumps to
            // the new position, fades back to 1, and only sends try-enter rather than a full
            // trigger.
            material.DOFade(1f, 0f).OnComplete(delegate
            {
                material.DOFade(0f, fadeTime).OnComplete(delegate
                {
                    transform.position = targetCoor.ToVector3() + new Vector3(0f, standHeight);
                    material.DOFade(1f, fadeTime).OnComplete(delegate
                    {
                        isRolling = false;
                        material.shader = Shader.Find(shaderName);
                        TryEnterCoverCoors();
                        onComplete?.Invoke();
                    });
                });
            });
        }

        public void UndoTransfer(Coordinate targetCoor, Action onComplete = null)
        {
            Transfer(targetCoor, onComplete);
        }

        /// <summary>
        /// Whatever the names say, FadeOut runs alpha 0→1 and FadeIn runs 1→0. So on split, a half
        /// piece appears and the whole piece vanishes; UndoSplit does the reverse.
        /// </summary>
        public void Split(Action onComplete = null)
        {
            isRolling = true;
            if (isSplitOne)
            {
                FadeOut(delegate
                {
                    isRolling = false;
                    onComplete?.Invoke();
                });
            }
            else
            {
                FadeIn(delegate
                {
                    isRolling = false;
                    onComplete?.Invoke();
                });
            }
        }

        public void UndoSplit(Action onComplete = null)
        {
            isRolling = true;
            if (isSplitOne)
            {
                FadeIn(delegate
                {
                    isRolling = false;
                    onComplete?.Invoke();
                });
            }
            else
            {
                FadeOut(delegate
                {
                    isRolling = false;
                    onComplete?.Invoke();
                });
            }
        }

        public void FadeIn(Action onComplete = null)
        {
            FadeTo(1f, 0f, onComplete);
        }

        public void FadeOut(Action onComplete = null)
        {
            FadeTo(0f, 1f, onComplete);
        }

        public void FadeTo(float startAlpha, float targetAlpha, Action onComplete = null)
        {
            Material material = PharaohMaterial;
            string shaderName = material.shader.name;
            material.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
            material.DOFade(startAlpha, 0f).OnComplete(delegate
            {
                material.DOFade(targetAlpha, fadeTime).OnComplete(delegate
                {
                    material.shader = Shader.Find(shaderName);
                    onComplete?.Invoke();
                });
            });
        }

        public void Resurrect()
        {
            // Restores the pose saved when the last roll started. The rotation is set after
            // AdjustTransform, so the saved rotation replaces whatever AdjustTransform chose.
            Resurrect(lastRecord.isStanding, lastRecord.coverCoor0, lastRecord.coverCoor1);
            transform.rotation = lastRecord.rotation;
        }

        private void Resurrect(bool isStandLast, Coordinate lastCoor0, Coordinate lastCoor1)
        {
            // Undoes and then exits the devices at the current cells before restoring the old
            // ones. AdjustTransform then sends try-enter to the restored cells.
            UndoDevice();
            DoSomethingAtCoverCoors(ExitFrom);
            coverCoors[0] = lastCoor0;
            coverCoors[1] = lastCoor1;
            isStanding = isStandLast;
            AdjustTransform();
        }

        private void UndoDevice()
        {
            DoSomethingAtCoverCoors(UndoDevice);
        }

        private void UndoDevice(Coordinate coor)
        {
            BaseDevice device = Singleton<SceneMap>.Instance.GetDevice(coor);
            if (device != null)
            {
                device.Undo();
            }
        }

        public void LandTo(Coordinate coor)
        {
            SetCoorTo(coor);
            StartCoroutine(Landing(coor));
        }

        private IEnumerator Landing(Coordinate coor)
        {
            isRolling = true;
            // Places the piece at its final height first so targetLocalPos can be read in local
            // space, then lifts it to landHeight * RootScale.
            transform.position = coor.ToVector3() + new Vector3(0f, standHeight);
            Vector3 targetLocalPos = transform.localPosition;
            transform.position = coor.ToVector3() + new Vector3(0f, landHeight * SceneMap.RootScale);
            yield return null;
            // Falls faster over time: speed starts at 1 and grows by gravityOnLand each second.
            // Each step is capped by the height still left, so the piece never goes below the
            // target.
            float speed = 1f;
            while (transform.localPosition.y > targetLocalPos.y)
            {
                float maxDis = Mathf.Min(transform.localPosition.y - targetLocalPos.y, speed * Time.deltaTime);
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetLocalPos, maxDis);
                speed += Time.deltaTime * gravityOnLand;
                yield return null;
            }

            transform.localPosition = targetLocalPos;
            // Passes false so landing sends no try-enter.
            AdjustTransform(false);
            AudioData.PlayAudio("Land");
            if (HintManager.HasUseHint)
            {
                yield return new WaitForSeconds(0.8f);
            }

            isRolling = false;
        }

        public void AdjustTransform(bool isTryEnter = true)
        {
            bool rebuildRotation = false;
            Vector3 position = coverCoors[0].ToVector3();
            // Split and lying pieces sit at 1.5 * RootScale; a standing piece uses standHeight.
            float height = 1.5f * SceneMap.RootScale;
            Vector3 forward = Coordinate.down.ToDirection();
            Vector3 upwards = Vector3.up;
            if (!isSplitOne)
            {
                if (!isStanding)
                {
                    position = (position + coverCoors[1].ToVector3()) * 0.5f;
                    forward = Vector3.up;
                    upwards = (coverCoors[1] - coverCoors[0]).ToDirection();
                }
                else
                {
                    height = standHeight;
                }

                // Rebuilds the rotation only when the piece's up axis is more than about 3° (cos
                // 3° ≈ 0.99863) off the required axis, with either end of the axis accepted.
                // Otherwise, and always for split pieces, the rotation is just snapped to 90°
                // steps.
                if (Math.Abs(Vector3.Dot(base.transform.up, upwards.normalized)) < 0.99863f)
                {
                    rebuildRotation = true;
                }
            }

            if (rebuildRotation)
            {
                base.transform.rotation = Quaternion.LookRotation(forward, upwards);
            }
            else
            {
                base.transform.localRotation = NormalizeRotation(transform.localRotation);
            }

            base.transform.position = position + new Vector3(0f, height);
            if (isTryEnter)
            {
                TryEnterCoverCoors();
            }
        }

        public static Quaternion NormalizeRotation(Quaternion rotation)
        {
            Vector3 euler = rotation.eulerAngles;
            // Rounds each Euler angle to the nearest multiple of 90. For example, 88.7 becomes 90
            // and 314 becomes 270.
            euler = new Vector3(Mathf.Round(euler.x / 90f) * 90f, Mathf.Round(euler.y / 90f) * 90f, Mathf.Round(euler.z / 90f) * 90f);
            return Quaternion.Euler(euler);
        }

        public bool IsNeighbourWith(PlayerRoll other)
        {
            // Compares only cell 0 of each piece.
            return coverCoors[0].NeighbourWith(other.coverCoors[0]);
        }

        private void OnDisable()
        {
            // Exits the devices under the piece only while the map still exists, and always clears
            // the busy flag.
            if (Singleton<SceneMap>.HasInstance)
            {
                DoSomethingAtCoverCoors(ExitFrom);
            }

            isRolling = false;
        }

        /// <summary>
        /// true adds a Rigidbody if there is none and makes it fall under gravity; false destroys
        /// any Rigidbody present.
        /// </summary>
        public void EnablePhysics(bool targetStatus = true)
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            if (targetStatus)
            {
                if (rb == null)
                {
                    rb = base.gameObject.AddComponent<Rigidbody>();
                }

                rb.isKinematic = false;
                rb.useGravity = true;
            }
            else if (rb != null)
            {
                UnityEngine.Object.Destroy(rb);
            }
        }

        /// <summary>
        /// The pose saved at the start of each roll, read by exit notification and by Resurrect.
        /// </summary>
        public struct StatusRecord
        {
            public bool isStanding { get; private set; }

            public Coordinate coverCoor0 { get; private set; }

            public Coordinate coverCoor1 { get; private set; }

            public Quaternion rotation { get; private set; }

            public StatusRecord(bool p_isStanding, Coordinate p_coverCoor0, Coordinate p_coverCoor1, Quaternion p_rotation)
            {
                isStanding = p_isStanding;
                coverCoor0 = p_coverCoor0;
                coverCoor1 = p_coverCoor1;
                rotation = p_rotation;
            }
        }
    }
}
