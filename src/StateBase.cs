/*
 * Base class for game states that have a UI object. When enabled, it loads the first scene if no
 * GameRoot instance exists, unless disableGameRootCheck is set. On Start it registers itself
 * through GameRoot.SetState when applyOnStart is set. Overrides of EnterState and LeaveState need
 * to call the base versions to keep isActive correct.
 */
using UnityEngine;

public class StateBase : MonoBehaviour
{

    #region variables

    public StateEnum stateType;

    public GameObject stateUI;

    public bool disableGameRootCheck = false;

    public bool applyOnStart = true;

    private bool _isActive = false;

    public bool isActive
    {
        get
        {
            return _isActive;
        }
    }

    #endregion

    #region unity events

    void OnEnable()
    {
        if (GameRoot.instance == null && !disableGameRootCheck)
        {
            Debug.LogWarning("AUTOMATIC SWITCH TO FIRST SCENE");
            Application.LoadLevel(0);
        }
    }

    void Start()
    {
        if (applyOnStart && GameRoot.instance != null)
        {
            GameRoot.SetState(this);
        }
    }

    #endregion

    #region state events

    public virtual void EnterState()
    {
        _isActive = true;
    }

    public virtual void LeaveState()
    {
        _isActive = false;
    }

    #endregion
}
