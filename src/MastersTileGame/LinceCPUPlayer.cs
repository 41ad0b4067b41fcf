/*
 * Drives a computer-controlled player by sliding its on-screen cursor toward a card and selecting
 * whatever lies under it. While the manager's hided flag is true, a roll held in rangeOfSuccess
 * decides the target: above porcentOfError it aims at the card whose number matches the main card,
 * otherwise at a random card. Each move interpolates from originalPoint to targetPosition over
 * playerSpeed seconds, then calls SelectCard and picks the next start and target. The cursor
 * position goes to CommonRemoteControl under the player's zero-based index every running frame.
 */
using UnityEngine;

public class LinceCPUPlayer : MonoBehaviour
{

    Vector2 currentPosition = Vector2.zero;
    Vector2 targetPosition = Vector2.zero;
    Vector2 originalPoint = Vector2.zero;
    float playerSpeed = 2.0f;
    int rangeOfSuccess, randomCard;
    /// <summary>
    /// The roll has to exceed this to aim correctly; at 70, rolls 71 to 99 succeed, which is 29 of
    /// the 99 possible values.
    /// </summary>
    public int porcentOfError = 70;
    bool isCardSelectedRight;

    LinceManager manager;
    LincePlayer player;
    int playerNumber;
    LinceCard[] cards;
    LinceCard mainCard;
    CommonRemoteControl playersCursors;
    float CurrentTime;

    void Start()
    {
        playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
        manager = FindObjectOfType(typeof(LinceManager)) as LinceManager;
        player = GetComponent(typeof(LincePlayer)) as LincePlayer;
        // Integer Random.Range excludes the upper bound, so the roll lies from 1 to 99.
        rangeOfSuccess = Random.Range(1, 100);
        playerNumber = player.playerNumber;
        mainCard = manager.mainCard;
        cards = manager.cards;
        randomCard = Random.Range(0, cards.Length);
        targetPosition = Camera.main.WorldToScreenPoint(cards[randomCard].transform.position);
    }

    void Update()
    {
        if (manager.state == LinceManager.State.Running)
        {
            if (manager.hided)
            {
                if (rangeOfSuccess > porcentOfError)
                {
                    for (byte i = 0; i < cards.Length; i++)
                    {
                        // If several cards carry the main card's number, the last one in the array
                        // becomes the target.
                        if (cards[i].numberOfCard == mainCard.numberOfCard)
                        {
                            isCardSelectedRight = true;
                            targetPosition = Camera.main.WorldToScreenPoint(cards[i].transform.position);
                        }
                    }
                    randomCard = Random.Range(0, cards.Length);
                }
                else
                {
                    isCardSelectedRight = false;
                    targetPosition = Camera.main.WorldToScreenPoint(cards[randomCard].transform.position);
                }
            }
            else
                rangeOfSuccess = Random.Range(1, 100);

            CurrentTime += Time.deltaTime;

            if (CurrentTime < playerSpeed)
            {
                // factor runs from 0 toward 1; at 0.5 s with playerSpeed 2 the cursor is a quarter
                // of the way along, plus up to 0.003 of jitter on each axis.
                float factor = CurrentTime / playerSpeed;

                currentPosition.x = originalPoint.x + (factor * (targetPosition.x - originalPoint.x) + 0.003f * Random.value);
                currentPosition.y = originalPoint.y + (factor * (targetPosition.y - originalPoint.y) + 0.003f * Random.value); 
            }
            else if (CurrentTime > playerSpeed)
            {
                player.SelectCard();
                // After a correct pick, once hided is false, the next move starts from the current
                // cursor; otherwise it starts from the old target and heads for a new random card.
                if (!manager.hided && isCardSelectedRight)
                {
                    originalPoint.x = currentPosition.x;
                    originalPoint.y = currentPosition.y;
                }
                else
                {
                    originalPoint.x = targetPosition.x;
                    originalPoint.y = targetPosition.y;
                    randomCard = Random.Range(0, cards.Length);
                    targetPosition = Camera.main.WorldToScreenPoint(cards[randomCard].transform.position);
                }
                CurrentTime = 0;
            }
            playersCursors.SetCurrentPosition(playerNumber - 1, currentPosition);
        }
        // Runs every frame, whatever the manager's state.
        player.SetPlayerPosition();
    }
}
