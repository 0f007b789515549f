/*
 * Adds zooming to a ScrollRect through pinch, mouse wheel, editor double click and double tap.
 * Each frame the input handlers change only the target `_currentZoom` and move the content pivot
 * under the pointer, so the content scales around that point. Update then eases
 * `content.localScale` toward the target and pulls the content back inside its bounds. While two
 * fingers are down, normal dragging and scroll events are blocked so panning does not fight the
 * pinch. Listeners receive the new target zoom through OnZoom whenever input changes it.
 */
using UnityEngine;
using UnityEngine.UI.Custom;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PinchableScrollRect : ScrollRect
{
    /// <summary>
    /// Carries the target zoom, not the scale reached so far during the ease.
    /// </summary>
    public class PinchableScrollRectZoomEvent : UnityEvent<float> { }

    [SerializeField] private float _minZoom = 0.5f;
    [SerializeField] private float _maxZoom = 1.0f;
    [SerializeField] private float _zoomLerpSpeed = 7f;
    [SerializeField] private float pinchSensitivity = 2.0f;

    /// <summary>
    /// This is the target scale that Update eases toward. Awake overwrites it with the content's
    /// actual scale.
    /// </summary>
    private float _currentZoom = 0.5f;
    private float _mouseWheelSensitivity = 0.5f;

    private bool _isPinching = false;
    private Vector2 _startPinchCenterPosition;
    private Vector2 _startPinchScreenPosition;

    private Vector2 _lastTouchLocation = Vector2.zero;
    /// <summary>
    /// Set when a pinch starts and cleared only once fewer than two touches remain.
    /// </summary>
    private bool _blockPan = false;
    /// <summary>
    /// After a first tap, this counts down from DOUBLE_TAP_MAX_TIME. A second tap counts only while
    /// it is still positive.
    /// </summary>
    private float _doubleTapTimer;

    private const float DOUBLE_TAP_MAX_TIME = 0.4f;
    /// <summary>
    /// A fraction of the larger screen side. On a 1920-pixel-wide screen this allows 96 pixels
    /// between the two taps.
    /// </summary>
    private const float DOUBLE_TAP_MAX_DISTANCE = 0.05f;
    private float _maxDoubleClickTime = 0.25f;
    private float _lastClickTime = 0f;

    private float lastPinchDistance;

    public PinchableScrollRectZoomEvent OnZoom = new PinchableScrollRectZoomEvent();

    private bool debug = false;
    private float currentPinchDistance;
    private float deltaPinchDistance;
    private float zoomFactor;

    public float CurrentZoom { get { return _currentZoom; } }

    protected override void Awake()
    {
        base.Awake();

        Input.multiTouchEnabled = true;

        // Seeds the target from the x scale so nothing animates on the first frame. This assumes
        // the content is scaled uniformly.
        _currentZoom = content.localScale.x;

        if (debug && Application.isPlaying)
            ShowLogs();
    }

    /// <summary>
    /// The lambdas are re-evaluated by the logger, so it shows live values rather than snapshots.
    /// </summary>
    private void ShowLogs()
    {
        ScreenLogger.Observe(() => "Current Zoom: " + _currentZoom);
        ScreenLogger.Observe(() => "currentPinchDistance : " + currentPinchDistance);
        ScreenLogger.Observe(() => "lastPinchDistance : " + lastPinchDistance);
        ScreenLogger.Observe(() => "deltaPinchDistance : " + deltaPinchDistance);
        ScreenLogger.Observe(() => "zoomFactor : " + zoomFactor);
    }

    /// <summary>
    /// The base ScrollRect's drag and inertia cannot move the content during a pinch. HandleBounds
    /// calls the base version directly so bounds correction still runs.
    /// </summary>
    protected override void SetContentAnchoredPosition(Vector2 position)
    {
        if (!_isPinching && !_blockPan)
        {
            base.SetContentAnchoredPosition(position);
        }
    }

    public override void OnScroll(PointerEventData data)
    {
        if (!_isPinching && !_blockPan)
        {
            base.OnScroll(data);
        }
    }

    void Update()
    {
        if (Application.isPlaying)
        {
            HandleScrollWheel();
            HandleDoubleClick();
            HandleDoubleTap();
            HandlePinch();

            Vector3 currentScale = content.localScale;
            if (Mathf.Abs(currentScale.x - _currentZoom) > Mathf.Epsilon)
            {
                // Each frame closes about speed*deltaTime of the gap, so at 7 and 60 fps that is
                // about 11%. The last thousandth snaps to the target, where the glide would stall.
                content.localScale = Mathf.Abs(currentScale.x - _currentZoom) < 0.001f ? Vector3.one * _currentZoom : Vector3.Lerp(currentScale, Vector3.one * _currentZoom, _zoomLerpSpeed * Time.deltaTime);
                // Scaling changes how far the content extends, so the position is re-clamped after
                // every step of the ease.
                HandleBounds();
            }
        }
    }

    private void HandleScrollWheel()
    {
        float mouseWheelDelta = Input.GetAxis("Mouse ScrollWheel");

        if (Mathf.Abs(mouseWheelDelta) > Mathf.Epsilon && !_isPinching)
        {
            // Wheel zoom is multiplicative. A delta of 0.1 at sensitivity 0.5 multiplies by 1.05,
            // so 0.8 becomes 0.84 before clamping.
            _currentZoom *= 1 + mouseWheelDelta * _mouseWheelSensitivity;
            _currentZoom = Mathf.Clamp(_currentZoom, _minZoom, _maxZoom);
            _startPinchScreenPosition = Input.mousePosition;
            ChangePivotToPos(_startPinchScreenPosition);

            FireOnZoomEvent();
        }
    }

    private void HandleDoubleClick()
    {
        // Only runs inside the editor, and only for mouse clicks while no touches are present.
        if (Application.isEditor && Input.GetButtonDown("Fire1") && Input.touchCount == 0 && !_isPinching)
        {

            if (Time.time - _lastClickTime < _maxDoubleClickTime)
            {
                ChangePivotToPos(Input.mousePosition);
                // Toggles around a fixed 0.9 threshold. Anything below it jumps to _maxZoom,
                // otherwise to _minZoom.
                _currentZoom = _currentZoom < 0.9 ? _maxZoom : _minZoom;
                FireOnZoomEvent();
            }

            _lastClickTime = Time.time;
        }
    }

    private void HandleDoubleTap()
    {
        if (Input.touchCount > 0 && !_isPinching)
        {
            if (_doubleTapTimer > 0)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    Vector2 currentTouchLocation = Input.touches[0].position;
                    float screenMaxValue = Mathf.Max(Screen.width, Screen.height);
                    // The second tap must land within 5% of the larger screen side of the first
                    // tap.
                    if (Vector2.Distance(_lastTouchLocation, currentTouchLocation) / screenMaxValue <= DOUBLE_TAP_MAX_DISTANCE)
                    {
                        _doubleTapTimer = 0;

                        ChangePivotToPos(currentTouchLocation);
                        _currentZoom = _currentZoom < 0.9 ? _maxZoom : _minZoom;
                        FireOnZoomEvent();
                    }
                    else
                    {
                        // A tap too far from the first one becomes a new first tap and restarts
                        // the window.
                        _lastTouchLocation = Input.touches[0].position;
                        _doubleTapTimer = DOUBLE_TAP_MAX_TIME;
                    }
                }
            }
            else
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    _lastTouchLocation = Input.touches[0].position;
                    _doubleTapTimer = DOUBLE_TAP_MAX_TIME;
                }
            }
        }


        // The timer stops being decremented once it drops below zero, so it settles at a small
        // negative value.
        if (_doubleTapTimer >= 0)
            _doubleTapTimer -= Time.deltaTime;
    }

    private void HandlePinch()
    {
        if (Input.touchCount > 1)
        {
            if (!_isPinching)
            {
                _isPinching = true;
                OnPinchStart();
            }

            OnPinch();
        }
        else
        {
            // Only when a pinch ends with one finger still down.
            if (Input.touchCount > 0 && _isPinching)
                ResetDrag();

            _isPinching = false;

            if (Input.touchCount < 2)
                _blockPan = false;
        }
    }

    private void HandleBounds()
    {
        UpdateBounds();
        Vector2 endPos = content.anchoredPosition;
        // With a zero delta, CalculateOffset returns how far the current position lies outside the
        // bounds just refreshed by UpdateBounds. Adding it pulls the content back in.
        Vector2 posOffset = CalculateOffset(endPos - content.anchoredPosition);
        endPos += posOffset;
        base.SetContentAnchoredPosition(endPos);
    }

    private void OnPinchStart()
    {
        Vector2 pointer1 = Input.touches[0].position;
        Vector2 pointer2 = Input.touches[1].position;

        // Baseline for OnPinch. It moves only when a change passes the dead zone.
        lastPinchDistance = Distance(pointer1, pointer2);

        // The midpoint of the two fingers becomes the zoom centre for the whole pinch.
        _startPinchScreenPosition = (pointer1 + pointer2) / 2;

        ChangePivotToPos(_startPinchScreenPosition);

        _blockPan = true;
    }

    private void OnPinch()
    {
        currentPinchDistance = Distance(Input.touches[0].position, Input.touches[1].position);

        deltaPinchDistance = currentPinchDistance - lastPinchDistance;

        // A dead zone of 5 pixels. Because the baseline is not updated below it, slow spreads
        // accumulate until they cross it.
        if (Mathf.Abs(deltaPinchDistance) > 5)
        {
            // Pinch zoom is additive. Spreading 50 pixels at sensitivity 2 adds 50 × 2 × 0.001 =
            // 0.1 to the zoom.
            zoomFactor = deltaPinchDistance * pinchSensitivity * 0.001f;
            _currentZoom += zoomFactor;
            _currentZoom = Mathf.Clamp(_currentZoom, _minZoom, _maxZoom);

            lastPinchDistance = currentPinchDistance;

            FireOnZoomEvent();
        }
    }

    private float Distance(Vector2 pos1, Vector2 pos2)
    {
        return Vector2.Distance(pos1, pos2);
    }

    public void FocusOnPosition(float horizontalPosition, float vecrticalPosition, float zoom)
    {
        _currentZoom = zoom;
        _currentZoom = Mathf.Clamp(_currentZoom, _minZoom, _maxZoom);
        // Applies the scale at once, with no ease and no OnZoom event. The normalized positions
        // below then place the content.
        content.localScale = Vector3.one * _currentZoom;

        horizontalNormalizedPosition = horizontalPosition;
        verticalNormalizedPosition = vecrticalPosition;
    }

    public Vector3 WorldToUISpace(Canvas parentCanvas, Vector3 worldPos)
    {
        // Projects through Camera.main to screen space, then maps that point onto the canvas plane
        // with the canvas camera. The result is a world position on the canvas.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);

        Vector2 movePos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform, screenPos, parentCanvas.worldCamera, out movePos);
        
        return parentCanvas.transform.TransformPoint(movePos);
    }

    private void ChangePivotToPos(Vector2 pos)
    {
        // Gives the point's offset from the current pivot in content-local units.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(content, pos, Camera.main, out _startPinchCenterPosition);
        Vector2 pivot = content.pivot;
        Rect rect = content.rect;
        Vector2 size = rect.size;
        // The pivot measured from the rect's lower-left corner. For example, a 1000-wide rect with
        // pivot 0.5 gives 500. A touch at local +100 makes it 600, which divides to a new pivot x
        // of 0.6.
        Vector2 pivotPosition = new Vector2(pivot.x * size.x, pivot.y * size.y);
        Vector2 newPivotPosition = pivotPosition + _startPinchCenterPosition;
        SetPivot(content, new Vector2(newPivotPosition.x / rect.width, newPivotPosition.y / rect.height));
    }

    private void SetPivot(RectTransform rectTransform, Vector2 pivot)
    {
        if (rectTransform == null) return;

        Vector2 size = rectTransform.rect.size;
        // Moving the pivot alone would make the content jump, so the anchored position is shifted
        // by the same amount. For example, going from 0.5 to 0.6 on a 1000-wide rect at scale 0.5
        // moves it by +50.
        Vector2 deltaPivot = rectTransform.pivot - pivot;
        Vector3 deltaPosition = new Vector3(deltaPivot.x * size.x, deltaPivot.y * size.y);
        // The x scale is used for both axes.
        Vector3 realDeltaPosition = deltaPosition * rectTransform.localScale.x;
        rectTransform.pivot = pivot;
        rectTransform.anchoredPosition3D -= realDeltaPosition;
    }

    private void FireOnZoomEvent()
    {
        if (OnZoom != null)
        {
            OnZoom.Invoke(_currentZoom);
        }
    }
}
