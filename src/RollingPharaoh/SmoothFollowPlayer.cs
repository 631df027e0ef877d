/*
 * Moves this object toward the active player's position plus firstDir each frame, optionally with
 * y held at targetTranY, using SmoothMove for the step. It disables itself when no player is
 * active, and InitPos jumps straight to the last player found by Update.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class SmoothFollowPlayer : MonoBehaviour
    {
        Transform targetTran;
        [SerializeField]
        Vector3 firstDir;
        [SerializeField]
        float targetTranY;
        Vector3 curVelocity;
        [SerializeField]
        float smoothTime = 1;
        /// <summary>
        /// 是否固定Y轴
        /// </summary>
        [SerializeField]
        bool freezeY = true;

        void Update()
        {
            var active = PlayerController.Active;
            if (active == null)
            {
                // Update stops running until enabled is set true again.
                enabled = false;
                return;
            }
            targetTran = active.transform;
            var playerPos = targetTran.position;
            if (freezeY)
                playerPos = new Vector3(playerPos.x, targetTranY, playerPos.z);

            var targetPos = playerPos + firstDir;
            // Recomputed from the gap every frame, so no velocity carries over between frames.
            var newVelocity = targetPos - transform.position;
            transform.position = SmoothMove(transform.position, targetPos, ref newVelocity, smoothTime);
        }

        public void InitPos()
        {
            InitPos(firstDir);
        }

        public void InitPos(Vector3 dir)
        {
            // Does nothing until Update has found a player.
            if (targetTran != null)
            {
                transform.position = targetTran.position + dir;
            }
        }

        /// <summary>
        /// 配合Update进行平滑的移动
        /// </summary>
        /// <param name="current">当前坐标</param>
        /// <param name="targetPos">目标坐标</param>
        /// <param name="currentVelocity">当前速度</param>
        /// <param name="smoothTime">时间</param>
        /// <returns>新的当前坐标</returns>
        public static Vector3 SmoothMove(Vector3 current, Vector3 targetPos, ref Vector3 currentVelocity, float smoothTime)
        {
            // speed is the length of the gap divided by smoothTime; smoothTime must not be
            // zero.
            Vector3 newVelocity = (targetPos - current) / smoothTime;
            var speed = newVelocity.magnitude;
            if (speed <= 0)
            {
                // With zero gap, velocity shrinks by 1/smoothTime clamped to the range 0 to 1;
                // smoothTime 4 keeps 75%, and smoothTime 1 or less stops it.
                currentVelocity = currentVelocity * (1 - Mathf.Clamp(1 / smoothTime, 0, 1));
            }
            else
            {
                // E.g. gap 2, smoothTime 1 and deltaTime 0.02 add 0.04.
                currentVelocity += newVelocity * Time.deltaTime;
            }
            // MoveTowards never passes targetPos, however large the speed.
            return Vector3.MoveTowards(current, targetPos, currentVelocity.magnitude * Time.deltaTime);
        }

    }
}
