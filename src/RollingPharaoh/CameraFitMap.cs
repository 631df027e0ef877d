/*
 * Places the camera from the world origin along its starting backward direction, at a distance
 * that fits the scene map plus a margin, and scales the horizontal factors for screens that are
 * not 16:9.
 */
using UnityEngine;
using Dalrero.Generic;

namespace  Dalrero.RollingPharaoh
{
    /// <summary>
    /// 让相机适应地图大小（放到相机上）
    /// </summary>
    public class CameraFitMap : MonoBehaviour
    {
        [SerializeField]
        Coordinate sizeOffset = new Coordinate(2, 2);
        [SerializeField]
        Vector3 disRate;
        [SerializeField]
        Vector3 offset;
        Camera mCamera;
        Vector3 firstDir;
        Transform cameraTran;
        private void Awake()
        {
            mCamera = GetComponent<Camera>();
            cameraTran = mCamera.transform;
            firstDir = -cameraTran.forward;
        }
        // Use this for initialization
        void Start()
        {
            // Aspect relative to 16:9: 1920x1080 gives 1, and a 4:3 screen gives about 0.75, which
            // raises the width distance factor by a third and shrinks the x offset.
            float rateX = (float)Screen.width / Screen.height / 1.7777778f;
            float newDisRated = disRate.x / rateX;
            float newOffseted = offset.x * rateX;
            var size = SceneMap.Instance.MapSize + sizeOffset;
            // The larger distance wins, so both width and height fit.
            float dis = Mathf.Max(size.x * newDisRated, size.y * disRate.y);
            mCamera.transform.position = firstDir * dis + new Vector3(newOffseted * size.x, offset.y * size.y);
        }
    }
}
