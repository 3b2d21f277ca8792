/*
 * Extends the Corgi camera controller with three modes, chosen each frame in Update: follow an
 * override transform, walk a queue of waypoints published through StrangeEventManager, or fall
 * back to the base follow. The path mode reports completion on pathDone, which CameraMoveWithPath
 * listens for. Zoom replaces the base zoom with a z offset driven by speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UniRx;

namespace zendator
{
    public class CameraControlPerspective : MoreMountains.CorgiEngine.CameraController
    {
        [Header("Perspective Options")]
        public float maxZoffset;
        protected float _minZoffset;
        [Header("Path Folow options")]
        public float FolowCameraSpeed = 1f;
        public Queue<Vector3> path = new Queue<Vector3>();
        bool doPath = false;
        Transform cameraOverridePoint;
        private Vector3 current = Vector3.zero;
        float zOffset;
        float zsmootVelo;
        void Awake()
        {
            Singleton<StrangeEventManager>.Instance.cameraOverrideZ
            .Subscribe((ov) =>
            {
                CameraOffset = CameraOffset.UpZ(ov);

            });

        }
        protected override void Start()
        {
            base.Start();
            // Captured after base.Start so that it holds the base controller's initial z offset,
            // which is the resting end of the speed zoom.
            _minZoffset = _offsetZ;
            Singleton<StrangeEventManager>.Instance.cameraFollowPath
            .Subscribe((List<Vector3> lst) =>
            {
                // A new path is ignored while one is still running; the dropped list is not queued
                // for later.
                if (doPath)
                {
                    return;
                }
                current = Vector3.zero;
                path = new Queue<Vector3>(lst);
                doPath = true;
            });
            Singleton<StrangeEventManager>.Instance.cameraPoint.Subscribe((Transform t) =>
            {
                cameraOverridePoint = t;
            })
            ;
        }
        protected override void Update()
        {
            if (cameraOverridePoint != null)
            {

                FolowToPoint();
                return;
            }
            // The override point takes priority over any path. A path keeps running until doPath
            // clears, even after its queue is empty.
            if (path.Count == 0 && !doPath)
            {
                base.Update();
                return;
            }
            FolowPath();
        }
        void FolowPath()
        {
            Vector3 dest = current + _lookAheadPos + Vector3.forward * _offsetZ + _lookDirectionModifier + CameraOffset;

            // dest was computed from the old waypoint, so a newly dequeued point takes effect from
            // the next frame. A waypoint equal to Vector3.zero reads as the "not started" marker
            // and is passed straight over.
            if (current == Vector3.zero || Vector3.Distance(dest, transform.position) < 1f)
            {
                if (path.Count == 0)
                {
                    doPath = false;
                    Singleton<StrangeEventManager>.Instance.pathDone.OnNext(Unit.Default);
                    current = Vector3.zero;
                    return;
                }
                current = path.Dequeue();
            }
            Vector3 newPos = Vector3.MoveTowards(transform.position, dest, FolowCameraSpeed * Time.deltaTime);
            transform.position = newPos;
        }
        void FolowToPoint()
        {
            Vector3 dest = current + cameraOverridePoint.transform.position + _lookAheadPos + Vector3.forward + _lookDirectionModifier + CameraOffset;

            Vector3 newPos = Vector3.MoveTowards(transform.position, dest, FolowCameraSpeed * Time.deltaTime);
            transform.position = newPos;
        }
        protected override void Zoom()
        {
            float zSpeed = Mathf.Abs(_targetController.Speed.x);

            // The offset is linear in horizontal speed and not clamped: with min -10 and max -15,
            // speed 5 gives -12.5 and speed 20 gives -20.
            float to = ((zSpeed / 10f) * (maxZoffset - _minZoffset)) + _minZoffset;
            _offsetZ = Mathf.SmoothDamp(_offsetZ, to, ref zsmootVelo, ZoomSpeed);
        }
    }
}
