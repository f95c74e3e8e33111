/*
 * Holds an animated doll model inside a UI object and drives its Animator and UguiFx effect.
 * Create instantiates the container prefab and asks PlayerImageMethod to load the doll into it.
 * Once the doll arrives, it applies the default effect and action.
 */
using UnityEngine;

[RequireComponent(typeof(UguiFx))]
public class PlayerDollContainer : MonoBehaviour
{
    public UguiFx UguiFx { get; private set; }
    /// <summary>
    /// Found lazily among the children, because the doll is added after Awake.
    /// </summary>
    public Animator Animator { get { 
            if (_animator == null)
            {
                _animator = GetComponentInChildren<Animator>();
            }
            return _animator;
        } }

    private Animator _animator;
    private PlayerDollAction _nowAction;
    void Awake()
    {
        UguiFx = GetComponent<UguiFx>();
    }

    void OnEnable()
    {
        // Replays the last action so that a re-enabled doll resumes its animation.
        SetAction(_nowAction);
    }

    public void SetFxName(UguiFxName fxName)
    {
        if (UguiFx != null)
        {
            UguiFx.Fx = fxName;
        }
    }

    public void SetAction(PlayerDollAction action)
    {
        if (Animator != null)
        {
            if (action == PlayerDollAction.NONE)
            {
                Animator.Play("New State");
            }
            else
            {
                Animator.Play(action.ToString().ToLower());
            }
            // Only recorded when an Animator exists, so a call made before the doll loads is not
            // replayed by OnEnable.
            _nowAction = action;
        }
    }

    public static PlayerDollContainer Create(GameObject parent, int id, PlayerKind kind, UguiFxName defaultFxName
        , PlayerDollAction defaultDollAction)
    {
        var obj = Resources.Load("prefabs/UI/Container/PlayerDollContainer", typeof(GameObject)) as GameObject;
        var child = parent.ExAddChild(obj);
        var container = child.GetComponent<PlayerDollContainer>();

        if (container != null)
        {
            PlayerImageMethod.AddDoll(container.gameObject, id, kind, null
                , x =>
                {
                    container.SetFxName(defaultFxName);
                    container.SetAction(defaultDollAction);
                });
        }

        return container;
    }
}
