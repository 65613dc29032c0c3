/*
 * Trigger zone that silently pops any bubble whose 2D collider enters or stays inside it. It does
 * this by running the SilentPopBubble command of the bubble's parent game with that bubble.
 * Because OnTriggerStay2D also calls it, the command can run for the same bubble on several
 * physics steps.
 */
using UFrame.BubblePop;
using UnityEngine;


public class DeathBubbleKiller : MonoBehaviour
{
    public DeathBubbleKiller()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.IsView<BubbleView>())
        {
            var bubbleItem = other.transform.gameObject.GetComponent<BubbleView>().Bubble;
            bubbleItem.ParentBubblePopGame.SilentPopBubble.Execute(bubbleItem);
        }

    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.IsView<BubbleView>())
        {
            var bubbleItem = other.transform.gameObject.GetComponent<BubbleView>().Bubble;
            bubbleItem.ParentBubblePopGame.SilentPopBubble.Execute(bubbleItem);
        }
    }
}
