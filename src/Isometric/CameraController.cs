/*
 * Drives an orthographic camera's pan and zoom from mouse or touch input. The controller builds
 * one input module in Awake, copies its serialized settings into it and subscribes to its change
 * events. Each input callback adjusts a target zoom or position inside the module; the target
 * setters clamp the value and start a per-frame coroutine that eases the current value toward the
 * target and raises an event, which the controller applies to the main and UI cameras. Play and
 * Stop switch the module's input coroutines on or off, calling Awake first so the module exists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;
using CorouTween;

namespace Isometric
{
    using Isometric.Extentions;

    [RequireComponent(typeof(Camera))]
    public class CameraController : MonoBehaviour
    {
        /// <summary>
        /// Holds the shared state and easing logic for pan and zoom; subclasses only decide which
        /// input coroutines start and stop when user input is toggled.
        /// </summary>
        public abstract class InputModule
        {
            protected readonly MonoBehaviour Owner;
            protected readonly Camera Camera;

            public float DefaultZoom = 7f;
            protected float _CurrentZoom;
            protected float _TargetZoom;
            public float ZoomSpeed = 1.0f;
            public float ZoomSensitivity = 1.0f;
            public GlobalExtentions.Range ZoomRange;
            public bool ZoomLerp = true;

            public Vector3 DefaultPosition = Vector3.zero;
            public Vector3 CurrentPosition;
            protected Vector3 _TargetPosition;
            public float MoveSpeed = 1.0f;
            public float MoveSensitivity = 10.0f;
            public Bounds MoveBounds;
            public bool MoveLerp = true;
            public bool LockXAxis = false;

            private bool _UserInput = false;
            /// <summary>
            /// Set while an easing coroutine runs so that repeated target changes do not start a
            /// second loop; the running loop simply reads the newer target.
            /// </summary>
            private bool _IsZooming = false;
            private bool _IsMoving = false;

            /// <summary>
            /// Initialised with empty handlers so raising them needs no null check.
            /// </summary>
            public event System.Action<Vector3> OnPositionChange = (Vector3 vec) => { };
            public event System.Action<float> OnZoomChange = (float zoom) => { };

            public float TargetZoom
            {
                get { return _TargetZoom; }
                // Every write, including the += in AppendDeltaZoom, is clamped to ZoomRange before
                // easing starts; for a range of 5 to 10, adding 3 to 9 stores 10.
                private set
                {
                    _TargetZoom = ZoomRange.Clamp(value);
                    Owner.StartCoroutine(this.MoveZoomValue());
                }
            }

            public Vector3 TargetPosition
            {
                get
                {
                    // A NaN in x or y resets the stored target to DefaultPosition before it is
                    // returned.
                    if (float.IsNaN(this._TargetPosition.x) || float.IsNaN(this._TargetPosition.y))
                    {
                        this._TargetPosition = DefaultPosition;
                    }

                    return this._TargetPosition;
                }
                private set
                {
                    // The box's y extent is widened by DefaultPosition.y, x and z are clamped to
                    // the box, and y is then forced to DefaultPosition.y. With bounds centred at
                    // the origin, extents (10, 0, 10) and a default height of 20, a value of (15,
                    // 20, -3) becomes (10, 20, -3).
                    var bounds = this.MoveBounds;
                    bounds.extents +=
                        new Vector3(
                            0,
                            this.DefaultPosition.y,
                            0);
                    var closestPoint = bounds.ClosestPoint(value);
                    this._TargetPosition =
                        new Vector3(closestPoint.x, this.DefaultPosition.y, closestPoint.z);

                    Owner.StartCoroutine(this.MovePositionValue());
                }
            }

            public bool UserInput
            {
                get { return this._UserInput; }
                set
                {
                    // Activate and Deactivate run only on an actual change, so input coroutines
                    // are not started twice or stopped when they were never started.
                    if (this._UserInput == value)
                    {
                        return;
                    }

                    this._UserInput = value;
                    if (this._UserInput)
                    {
                        ActivateUserInput();
                    }
                    else
                    {
                        DeactivateUserInput();
                    }
                }
            }

            /// <summary>
            /// Puts the camera at the default position and size immediately, and makes current and
            /// target equal so no easing runs until a target changes.
            /// </summary>
            protected InputModule(MonoBehaviour owner, Camera camera, Vector3 default_pos, float default_zoom, bool lockXAxis)
            {
                Owner = owner;

                DefaultPosition = default_pos;
                DefaultZoom = default_zoom;
                this._TargetZoom = this._CurrentZoom = this.DefaultZoom;
                this._TargetPosition = this.CurrentPosition = this.DefaultPosition;

                camera.transform.position = CurrentPosition;
                camera.orthographicSize = default_zoom;
                Camera = camera;

                this.LockXAxis = lockXAxis;
            }

            protected abstract void ActivateUserInput();
            protected abstract void DeactivateUserInput();

            IEnumerator MoveZoomValue()
            {
                if (this._IsZooming)
                {
                    yield break;
                }

                this._IsZooming = true;


                // Each frame the zoom covers a fraction ZoomSpeed * deltaTime of the remaining
                // gap: from 8 toward 10 with speed 5 at 0.02 s it becomes 8.2. With ZoomLerp off
                // it jumps straight to the target.
                while (!_CurrentZoom.IsNear(TargetZoom))
                {
                    _CurrentZoom = this.ZoomLerp ? Mathf.Lerp(_CurrentZoom, TargetZoom, ZoomSpeed * Time.deltaTime) : TargetZoom;
                    OnZoomChange(_CurrentZoom);
                    // Re-assigning the position target re-clamps it and starts the move coroutine
                    // if none is running.
                    TargetPosition = this._TargetPosition;
                    yield return null;
                }

                _IsZooming = false;
            }

            IEnumerator MovePositionValue()
            {
                if (_IsMoving)
                {
                    yield break;
                }

                _IsMoving = true;

                // Uses the same easing as zoom: each frame covers MoveSpeed * deltaTime of the
                // remaining distance and reports the new position through OnPositionChange.
                while (!CurrentPosition.IsNear(TargetPosition))
                {
                    CurrentPosition =
                        MoveLerp ? Vector3.Lerp(CurrentPosition, TargetPosition, MoveSpeed * Time.deltaTime) : TargetPosition;
                    OnPositionChange(CurrentPosition);
                    yield return null;
                }

                _IsMoving = false;
            }

            public void AppendDeltaZoom(float zoom)
            {
                TargetZoom += zoom * ZoomSensitivity;
            }
            public void AppndDeltaPosition(Vector3 position)
            {
                // With LockXAxis on, horizontal drag is dropped while the current zoom is no more
                // than 0.05 below DefaultZoom or is above it; with a default of 8, a zoom of 8
                // locks x while 7 does not.
                if (LockXAxis && this.DefaultZoom - this._CurrentZoom <= 0.05f)
                {
                    position.x = 0f;
                }
                // The delta is scaled by MoveSensitivity and goes through both the getter's NaN
                // check and the setter's clamp.
                TargetPosition += position * MoveSensitivity;
            }

            public void SetZoom(float zoom)
            {
                TargetZoom = zoom;
            }

            public void SetPosition(Vector3 position)
            {
                this.TargetPosition = position;
            }
        }

        /// <summary>
        /// Mouse variant: drag deltas pan the camera, wheel scroll adds zoom, and the wheel
        /// system's double click returns to DefaultZoom.
        /// </summary>
        protected class InputPCModule : InputModule
        {
            private GlobalExtentions.ClickSystem ClickSystem;
            private GlobalExtentions.MouseWheelSystem WheelSystem;
            protected Coroutine MoveCoroutine;
            protected Coroutine ZoomCoroutine;

            public InputPCModule(MonoBehaviour owner, Camera camera, Vector3 default_pos, float default_zoom, bool lockXAxis)
             : base(owner, camera, default_pos, default_zoom, lockXAxis)
            {
                ClickSystem = new GlobalExtentions.ClickSystem(
                            camera,
                            true,
                            0.1f,
                            (rect) => rect);

                DefaultPosition = default_pos;
                CurrentPosition = default_pos;
                this._TargetPosition = default_pos;

                ClickSystem.OnDragMoved += (vec) => AppndDeltaPosition(ClickSystem.LastDeltaPosition);


                WheelSystem = new GlobalExtentions.MouseWheelSystem();
                WheelSystem.OnScroll += AppendDeltaZoom;
                WheelSystem.OnDoubleClick += () => this.SetZoom(DefaultZoom);
            }

            /// <summary>
            /// Resyncs current and target to the camera's actual position before input resumes, so
            /// an earlier outside move is not undone; the coroutine handles are kept for
            /// DeactivateUserInput.
            /// </summary>
            protected override void ActivateUserInput()
            {
                CurrentPosition = Camera.transform.position;
                this._TargetPosition = CurrentPosition;
                MoveCoroutine = Owner.StartCoroutine(ClickSystem);
                ZoomCoroutine = Owner.StartCoroutine(WheelSystem);
            }
            /// <summary>
            /// Only the input coroutines stop; an easing loop already running keeps moving toward
            /// its target.
            /// </summary>
            protected override void DeactivateUserInput()
            {
                Owner.StopCoroutine(MoveCoroutine);
                Owner.StopCoroutine(ZoomCoroutine);
            }
        }
        /// <summary>
        /// Touch variant: one touch system supplies drag movement, the zoom delta and the
        /// double-click reset.
        /// </summary>
        protected class InputMobileModule : InputModule
        {
            private GlobalExtentions.TouchSystem TouchSystem;
            protected Coroutine MainCoroutine;


            public InputMobileModule(MonoBehaviour owner, Camera camera, Vector3 default_pos, float default_zoom, bool lockXAxis)
            : base(owner, camera, default_pos, default_zoom, lockXAxis)
            {
                TouchSystem = new GlobalExtentions.TouchSystem(
                            camera,
                            true,
                            0.2f,
                            (rect) => rect);

                TouchSystem.OnDragMoved += (vec) => AppndDeltaPosition(TouchSystem.LastCenterMoveDeltaUnits);
                TouchSystem.OnDeltaChange += AppendDeltaZoom;
                TouchSystem.OnDoubleClick += () => this.SetZoom(DefaultZoom); ;
            }

            protected override void ActivateUserInput()
            {
                CurrentPosition = Camera.transform.position;
                this._TargetPosition = Camera.transform.position;
                // Current position, target and the touch system are all aligned with the camera's
                // actual position before the coroutine starts.
                TouchSystem.ResetPosition(Camera.transform.position);
                MainCoroutine = Owner.StartCoroutine(TouchSystem);
            }
            protected override void DeactivateUserInput()
            {
                Owner.StopCoroutine(MainCoroutine);
            }
        }


        /// <summary>
        /// Cached by the Instance getter after a scene search.
        /// </summary>
        private static CameraController m_instance;

        #region Serialization properties
        /// <summary>
        /// These serialized fields are hidden and edited through the inspector properties below,
        /// which also push new values into a live module.
        /// </summary>
        [SerializeField, HideInInspector] 
        private float _ZoomSpeed = 5.0f;


        [SerializeField, HideInInspector] 
        private float _ZoomSensitivity = 10.0f;

        [SerializeField, HideInInspector]
        private float _DefaultZoom = 8.0f;
        [SerializeField, FoldoutGroup("Zoom", 0)]
        private GlobalExtentions.Range ZoomRange = new GlobalExtentions.Range(5.0f, 10.0f);


        [SerializeField, HideInInspector]
        private bool _ZoomLerp = true;


        [SerializeField, HideInInspector]
        private float _MoveSpeed = 5.0f;

        [SerializeField, HideInInspector]
        private float _MoveSensitivity = 10.0f;

        [SerializeField, HideInInspector]
        private Vector3 _DefaultPosition = Vector3.zero;

        [SerializeField, HideInInspector]
        private bool _MoveLerp = true;

        /// <summary>
        /// Replaced in CreateInputModule by the plane mesh's bounds, so this default lasts only
        /// until the module is built.
        /// </summary>
        [SerializeField, HideInInspector] 
        private Bounds _MovementBounds = new Bounds(new Vector3(-16.0f, 10.0f), new Vector3(82.0f, 44.0f));

        [SerializeField, HideInInspector]
        private bool lockXAxisOnMinZoom;


        enum ControlType
        {
            Mouse,
            Touch
        }
        [FoldoutGroup("Main"), SerializeField, EnumToggleButtons]
        private ControlType Control;

        [FoldoutGroup("Main"), SerializeField, ]
        private Camera m_Camera;

        [FoldoutGroup("Main"), SerializeField]
        private Camera m_UICamera;


        #endregion

        #region Properties

        private bool IsInitied = false;
        /// <summary>
        /// Lazily finds the first CameraController under the active scene's root objects, inactive
        /// ones included; returns null if none exists and keeps the cached one afterwards.
        /// </summary>
        public static CameraController Instance 
        {
            get 
            {
                if (m_instance == null)
                {
                    Scene activeScene = SceneManager.GetActiveScene();
                    foreach (var item in activeScene.GetRootGameObjects())
                    {
                        var  comp = item.GetComponentInChildren<CameraController>(true);
                        if(comp)
                        {
                            m_instance = comp;
                            break;
                        }
                    }
                }
                return m_instance; 
            }
        }

        public Camera Camera
        {
            get
            {
                if (!this.m_Camera) m_Camera = Camera.main;
                return m_Camera;
            }
        }

        [FoldoutGroup("Zoom"), ShowInInspector]
        public float ZoomSpeed
        {
            get { return _ZoomSpeed; }
            set
            {
                _ZoomSpeed = value;
                if (UserInputModule != null)
                {
                    UserInputModule.ZoomSpeed = _ZoomSpeed;
                }
            }
        }

        [FoldoutGroup("Zoom"), ShowInInspector]
        public float ZoomSensitivity
        {
            get { return _ZoomSensitivity; }
            set
            {
                _ZoomSensitivity = value;
                if (UserInputModule != null)
                {
                    UserInputModule.ZoomSensitivity = _ZoomSensitivity;
                }
            }
        }

        [FoldoutGroup("Zoom"), ShowInInspector]
        public float DefaultOrtoSize
        {
            get { return _DefaultZoom; }
            set
            {
                _DefaultZoom = value;
            }
        }

        /// <summary>
        /// Compares the live camera size, not the module's target, with the default size.
        /// </summary>
        public bool IsDefaultZoom => Camera.orthographicSize.NearTo(this.DefaultOrtoSize);

        [FoldoutGroup("Zoom"), ShowInInspector]
        public bool ZoomLerp
        {
            get { return this._ZoomLerp; }
            set
            {
                this._ZoomLerp = value;
                if (this.UserInputModule != null)
                {
                    this.UserInputModule.ZoomLerp = this._ZoomLerp;
                }
            }
        }


        [FoldoutGroup("Move"), ShowInInspector]
        public float MoveSpeed
        {
            get { return this._MoveSpeed; }
            set
            {
                this._MoveSpeed = value;
                if (this.UserInputModule != null)
                {
                    this.UserInputModule.MoveSpeed = this._MoveSpeed;
                }
            }
        }

        [FoldoutGroup("Move"), ShowInInspector]
        public float MoveSensitivity
        {
            get { return _MoveSensitivity; }
            set
            {
                _MoveSensitivity = value;
                if (UserInputModule != null)
                {
                    UserInputModule.MoveSensitivity = _MoveSensitivity;
                }
            }
        }

        [FoldoutGroup("Move"), ShowInInspector]
        public bool MoveLerp
        {
            get { return _MoveLerp; }
            set
            {
                _MoveLerp = value;
                if (UserInputModule != null)
                {
                    UserInputModule.MoveLerp = _MoveLerp;
                }
            }
        }

        /// <summary>
        /// Read only when the module is created, so changing it later has no effect on a running
        /// module.
        /// </summary>
        [FoldoutGroup("Move"), ShowInInspector]
        private bool LockXAxisOnMinZoom
        {
            get { return this.lockXAxisOnMinZoom; }
            set { this.lockXAxisOnMinZoom = value; }
        }

        #endregion

        [SerializeField, FoldoutGroup("Move")]
        private MeshFilter _Plane;



        public InputModule UserInputModule { get; private set; }


        /// <summary>
        /// The IsInitied guard lets Awake run only once: Play and Stop call it, and Play is called
        /// from here, so without the guard Awake would recurse and build a second module.
        /// </summary>
        private void Awake()
        {
            if (IsInitied) return;

            IsInitied = true;

            // Outside the editor, touch control is always used, whatever was serialized.
            if (!Application.isEditor) Control = ControlType.Touch;

            Camera.orthographicSize = DefaultOrtoSize;

            _DefaultPosition = transform.position;

            UserInputModule = this.CreateInputModule();

            Input.multiTouchEnabled = true;

            Play();
        }
        /// <summary>
        /// Returns null for an unknown control type; otherwise the module gets every zoom and move
        /// setting before its events are wired.
        /// </summary>
        private InputModule CreateInputModule()
        {
            InputModule module = null;

            switch (Control)
            {
                case ControlType.Mouse:
                    module = new InputPCModule(this, Camera, transform.position, DefaultOrtoSize, LockXAxisOnMinZoom);
                    break;
                case ControlType.Touch:
                    module = new InputMobileModule(this, Camera, transform.position, DefaultOrtoSize, LockXAxisOnMinZoom);
                    break;
                default:
                    return null;
            }

            module.ZoomRange = this.ZoomRange;
            module.ZoomSpeed = _ZoomSpeed;
            module.ZoomSensitivity = _ZoomSensitivity;
            module.ZoomLerp = _ZoomLerp;
            module.DefaultZoom = _DefaultZoom;
            module.OnZoomChange += Module_OnZoomChange;

            // Movement is limited to the plane mesh's bounds, which Unity reports in the mesh's
            // local space; _Plane must be assigned.
            _MovementBounds = this._Plane.mesh.bounds;
            module.MoveBounds = _MovementBounds;
            module.MoveSpeed = _MoveSpeed;
            module.MoveSensitivity = _MoveSensitivity;
            module.MoveLerp = _MoveLerp;
            module.OnPositionChange += Module_OnPositionChange;

            return module;
        }

        /// <summary>
        /// Applies each eased size to both the main camera and the UI camera.
        /// </summary>
        void Module_OnZoomChange(float orto_size)
        {
            Camera.orthographicSize = orto_size;
            m_UICamera.orthographicSize = orto_size;
        }
        void Module_OnPositionChange(Vector3 vec)
        {
            this.Camera.transform.position = new Vector3(vec.x, vec.y, vec.z);
        }

        /// <summary>
        /// The z component is negated before tweening, so (3, 0, 5) targets (3, 0, -5). The tween
        /// reads TargetPosition and writes through SetPosition, so every step is clamped to the
        /// movement bounds, eased in and out over time seconds.
        /// </summary>
        public CTween GetMoveAction(UnityEngine.Vector3 position, float time = 2f)
        {
            position.z = -position.z;
            return CTween.Do(() => UserInputModule.TargetPosition,
                             UserInputModule.SetPosition,
                             position,
                             time).SetEase(CTweenEase.EaseInOutQuad);
        }

        /// <summary>
        /// The target size is clamped to the controller's range first, and each tween step still
        /// passes the module's clamp through SetZoom.
        /// </summary>
        public CTween GetZoomAction(float orto_size, float time = 1f)
        {
            orto_size = this.ZoomRange.Clamp(orto_size);

            return CTween.Do(() => UserInputModule.TargetZoom,
                             UserInputModule.SetZoom,
                             orto_size,
                             time).SetEase(CTweenEase.EaseInOutQuad);
        }

        /// <summary>
        /// Copies the limits into both the controller's range and the live module's range, so the
        /// module must exist. The current target is not re-clamped until the next zoom change.
        /// </summary>
        public void SetZoomRange(GlobalExtentions.Range newRange)
        {
            this.ZoomRange.Min = newRange.Min;
            this.ZoomRange.Max = newRange.Max;

            this.UserInputModule.ZoomRange.Min = newRange.Min;
            this.UserInputModule.ZoomRange.Max = newRange.Max;
        }


        /// <summary>
        /// Maps a 2D point onto the ground plane as (x, 0, y); the position setter then replaces y
        /// with the default height.
        /// </summary>
        public void SetTargetPosition(Vector2 target)
        {
            this.UserInputModule.SetPosition(new Vector3(target.x, 0, target.y));
        }

        /// <summary>
        /// Calling Awake first lets Play and Stop work even before Unity has run Awake on this
        /// component.
        /// </summary>
        public void Play()
        {
            this.Awake();

            UserInputModule.UserInput = true;
        }
        public void Stop()
        {
            this.Awake();

            UserInputModule.UserInput = false;

        }

    }
}
