/*
 * Loads a container prefab under a parent and plays one of two dialogues in it: id 1 plays
 * dialogue 60001, any other id plays 60002. When the dialogue finishes, its callback records the
 * matching guide step in the user data and destroys the container.
 */
using UnityEngine;
using HeavyDutyInspector;

public class JigsawCbDialogueContainer : MonoBehaviour
{
    [Comment( "劇情容器", CommentType.Info )]
    public GameObject Pos;

    public static GameObject addObject( GameObject parent, int id )
    {
        GameObject resTarget = Resources.Load( "Jigsaw/Prefab/JigsawCbDialogueContainer", typeof( GameObject ) ) as GameObject;
        GameObject instantTarget = parent.ExAddChild( resTarget );
        instantTarget.transform.GetComponent<JigsawCbDialogueContainer>().init( id );
        return instantTarget;
    }

    private void init( int id )
    {
        // Clears leftover children so only the new dialogue is shown.
        Pos.ExRemoveAllChildren();

        if ( id == 1 )
        {
            Dialogue.DialogueManager.ShowDialogue( 60001, Pos, cb1Record, false );
        }
        else
        {
            Dialogue.DialogueManager.ShowDialogue( 60002, Pos, cb2Record, false );
        }
    }

    private void cb1Record()
    {
        Common.Data.PBDatas.UserData.SetGuideOperateUIRecord( GuideStep.CBDIALOGU_1 );
        Destroy( gameObject );
    }

    private void cb2Record()
    {
        Common.Data.PBDatas.UserData.SetGuideOperateUIRecord( GuideStep.CBDIALOGU_2 );
        Destroy( gameObject );
    }
}
