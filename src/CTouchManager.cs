using UnityEngine;

/// <summary>
/// 터치 이벤트 구독 및 터치 이벤트 호출용 매니저
/// </summary>
public class CTouchManager : MonoBehaviour 
{
    /// <summary>
    /// 터치 Down 이벤트에 사용할 델리게이트 선언
    /// </summary>
    /// <param name="touchFingerId">Id for finger used in touch event</param>
    /// <param name="touchPosition">Position where touch event happen</param>
    public delegate void HandleDownDelegade(int touchFingerId, Vector3 touchPosition);
    /// <summary>
    /// 터치 Hold 이벤트에 사용할 델리게이트 선언
    /// </summary>
    /// <param name="touchFingerId">Id for finger used in touch event</param>
    /// <param name="touchPosition">Position where touch event happen</param>
    public delegate void HandleHoldDelegade(int touchFingerId, Vector3 touchPosition);
    /// <summary>
    /// 터치 Release 이벤트에 사용할 델리게이트 선언
    /// </summary>
    /// <param name="touchFingerId">Id for finger used in touch event</param>
    /// <param name="touchPosition">Position where touch event happen</param>
    public delegate void HandleReleaseDelegade(int touchFingerId, Vector3 touchPosition);

    /// <summary>
    /// Singleton 인스턴스
    /// </summary>
    static CTouchManager _inst;
    /// <summary>
    /// 싱글턴 인스턴스를 있으면 반환하고 없으면 자동으로 생성해서 반환
    /// </summary>
    public static CTouchManager Inst
    {
        get
        {
            // 인스턴스 검증
            if (_inst == null)
            {
                // 인스턴스가 없으면 새로 만들어서 반환
                GameObject newObject = new GameObject("CTouchManager");
                // AddComponent runs Awake right away on this new active object, so _inst is
                // already set to the returned component and later calls find it.
                return newObject.AddComponent<CTouchManager>();
            }
            else
            {
                // 있으면 인스턴스를 반환
                return _inst;
            }
        }
    }

    /// <summary>
    /// 터치 Down 이벤트를 구독하는 클래스가 전달한 Down 이벤트 콜백을 구독 리스트에 추가한다
    /// </summary>
    /// <param name="action">구독 리스트에 추가할 콜백</param>
    public void SubscribeOnHandleDown(HandleDownDelegade action)
    { UnSubscribeOnHandleDown(action); OnTouchDown += action; }
    /// <summary>
    /// 터치 Down 이벤트를 구독하는 클래스가 전달한 Down 이벤트 콜백을 구독 리스트에서 제거한다
    /// </summary>
    /// <param name="action">구독 리스트에서 제거할 콜백</param>
    public void UnSubscribeOnHandleDown(HandleDownDelegade action)
    { OnTouchDown -= action; }

    /// <summary>
    /// 터치 Hold 이벤트를 구독하는 클래스가 전달한 Hold 이벤트 콜백을 구독 리스트에 추가한다
    /// </summary>
    /// <param name="action">구독 리스트에 추가할 콜백</param>
    public void SubscribeOnHandleHold(HandleHoldDelegade action)
    { UnSubscribeOnHandleHold(action); OnTouchHold += action; }
    /// <summary>
    /// 터치 Hold 이벤트를 구독하는 클래스가 전달한 Hold 이벤트 콜백을 구독 리스트에서 제거한다
    /// </summary>
    /// <param name="action">구독 리스트에서 제거할 콜백</param>
    public void UnSubscribeOnHandleHold(HandleHoldDelegade action)
    { OnTouchHold -= action; }

    /// <summary>
    /// 터치 Release 이벤트를 구독하는 클래스가 전달한 Release 이벤트 콜백을 구독 리스트에 추가한다
    /// </summary>
    /// <param name="action">구독 리스트에 추가할 콜백</param>
    public void SubscribeOnHandleUp(HandleReleaseDelegade action)
    { UnSubscribeOnHandleUp(action); OnTouchRelease += action; }
    /// <summary>
    /// 터치 Release 이벤트를 구독하는 클래스가 전달한 Release 이벤트 콜백을 구독 리스트에서 제거한다
    /// </summary>
    /// <param name="action">구독 리스트에서 제거할 콜백</param>
    public void UnSubscribeOnHandleUp(HandleReleaseDelegade action)
    { OnTouchRelease -= action; }

    /// <summary>
    /// 터치 Down 이벤트 구독 리스트
    /// </summary>
    HandleDownDelegade OnTouchDown;
    /// <summary>
    /// 터치 Hold 이벤트 구독 리스트
    /// </summary>
    HandleHoldDelegade OnTouchHold;
    /// <summary>
    /// 터치 Release 이벤트 구독 리스트
    /// </summary>
    HandleReleaseDelegade OnTouchRelease;

    /// <summary>
    /// Start 함수 이전 최초 한번 호출
    /// </summary>
    public void Awake()
    {
        // The first instance to wake keeps the role. Any later one destroys its whole GameObject,
        // not just this component.
        if(_inst != null && _inst != this)
        {
            // 인스턴스를 초기화 하려고 할 떄 인스턴스가 이미 초기화 된 상태인 경우 파괴하고 함수 종료
            GameObject.Destroy(this.gameObject);
            // Returning here keeps _inst pointing at the surviving first instance.
            return;
        }

        // 인스턴스가 초기화 되지 않은 경우 자신으로 초기화
        _inst = this;
    }
    
    /// <summary>
    /// 매 프레임 호출되는 Update 함수
    /// </summary>
    private void Update()
    {
        // Each finger is sent with its own fingerId, so subscribers can follow several touches in
        // the same frame.
        foreach (Touch touch in Input.touches)
        {
            HandleTouch(touch.fingerId, touch.position, touch.phase);
        }
        // 터치 입력이 없을 때 사용할 마우스 이벤트 핸들링
        if(Input.touchCount == 0)
        {
            // The mouse always reports finger id 10, whatever the button state.
            if (Input.GetMouseButtonDown(0))
            {
                // 마우스 클릭 다운
                HandleTouch(10, Input.mousePosition, TouchPhase.Began);
            }

            // GetMouseButton is also true in the press frame, so that frame sends Down and then
            // Hold. In the release frame it is false, so only Release is sent.
            if (Input.GetMouseButton(0))
            {
                // 마우스 클릭 유지
                HandleTouch(10, Input.mousePosition, TouchPhase.Moved);
            }

            if (Input.GetMouseButtonUp(0))
            {
                // 마우스 클릭 제거
                HandleTouch(10, Input.mousePosition, TouchPhase.Ended);
            }
        }
    }

    /// <summary>
    /// 터치 이벤트를 받아서 각 터치 이벤트에 맞는 구독 리스트를 실행시키는 메소드
    /// </summary>
    /// <param name="touchFingerId">Id for finger used in touch event</param>
    /// <param name="touchPosition">Position where touch event happen</param>
    /// <param name="touchPhase">Touch event phase and it is to select event delegate to invoke</param>
    private void HandleTouch(int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase)
    {
        // A finger held still sends Hold, as a held mouse button does, and a canceled touch sends
        // Release.
        switch (touchPhase)
        {
            case TouchPhase.Began:
                // 터치 Down 이벤트 일 경우 Down 이벤트 콜백 리스트를 실행 및 전달
                if (OnTouchDown != null)
                    OnTouchDown(touchFingerId, touchPosition);
                break;
            case TouchPhase.Moved:
            case TouchPhase.Stationary:
                // 터치 Hold 이벤트 일 경우 Hold 이벤트 콜백 리스트를 실행 및 전달
                if (OnTouchHold != null)
                    OnTouchHold(touchFingerId, touchPosition);
                break;
            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                // 터치 Release 이벤트 일 경우 Release 이벤트 콜백 리스트를 실행 및 전달
                if (OnTouchRelease != null)
                    OnTouchRelease(touchFingerId, touchPosition);
                break;
        }
    }
}
