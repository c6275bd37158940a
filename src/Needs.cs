using UnityEngine;

public class Needs : MonoBehaviour
{
    public enum Need
    {
        None,
        Hunger,
        Deliver
    }

    MinionNavigator navigator;
    public bool hasFood;
    float waitToDeliver;
    bool navigatingToDeliveryZone;

    public GameObject carryingFoodVisual;
    GameObject deliveryZone;
    GameObject player;
    public float food = 1f; // 1 is full, 0 is zero
    public float hungerRate = 0.05f; // amount food decreases per second

    public float health = 1f;
    public float healthRateHungry = 0.01f; // depletion the longer we are hungry

    public Need need;
    public Food targetFood;
    public bool navigatingToFood;
    public bool waitForRocks = false;

    float timeSinceStart = 0f;

    void Awake()
    {
        navigator = GetComponent<MinionNavigator>();

        deliveryZone = GameObject.FindGameObjectWithTag("Ship");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Start()
    {
        // Followers on the same layer pass through each other.
        Physics2D.IgnoreLayerCollision(gameObject.layer, gameObject.layer);
    }

    // Update is called once per frame
    void Update()
    {
        timeSinceStart += Time.deltaTime;
        // Needs freeze during the 6-second intro, so hunger does not drop yet.
        if (timeSinceStart < 6f)
        {
            return;
        }
        
        if (need == Need.Deliver)
        {
            // Depending on our need, we overlook food needs
            waitToDeliver += Time.deltaTime;
            if (!navigatingToDeliveryZone && waitToDeliver >= 1)
            {
                navigator.SetDestination(deliveryZone.transform.position);
                // Without a path to the ship, the delivery is tried again next frame.
                navigatingToDeliveryZone = navigator.headedToDestination;
            }
        }
        else
        {
            // With hungerRate 0.05, a full follower runs out of food after 20 seconds; health then
            // falls at healthRateHungry per second, so 0.01 takes 100 more seconds to kill it.
            food -= hungerRate * Time.deltaTime;
            if (food <= 0)
            {
                need = Need.Hunger;
                health -= healthRateHungry * Time.deltaTime;
            }

            if (health <= 0)
            {
                // A follower that starves on its way to a crystal frees it for the others.
                if (targetFood)
                {
                    targetFood.reserved = false;
                }
                Destroy(gameObject);
                return;
            }

            // Check if we're hungry
            if (need == Need.Hunger)
            {
                // Rock.rocksBroken is one global flag: the first blocked follower to see it clears
                // it for all others.
                if (waitForRocks && Rock.rocksBroken)
                {
                    Rock.rocksBroken = false;
                    waitForRocks = false;
                }
                if (waitForRocks)
                {
                    // A blocked follower pretends it is full, so it is hungry again after the 20
                    // seconds it takes food to run out.
                    food = 1; // hack, just set food to 1 if it's in a blocked position.
                    need = Need.None;
                }
                else
                {
                    // Look for food
                    if (targetFood == null || !navigatingToFood)
                    {
                        targetFood = Food.FindClosestFood(transform.position);
                        if (targetFood)
                        {
                            // Reserving keeps other followers from choosing the same crystal;
                            // reserved stays set on the Food if this follower's path to it is rejected.
                            targetFood.reserved = true;
                            navigatingToFood = false;
                        }
                        else
                        {
                            waitForRocks = true;
                            food = 1; // hack, just set food to 1 if it's in a blocked position.
                            need = Need.None;
                        }
                    }

                    if (!navigatingToFood && targetFood)
                    {
                        navigator.SetDestination(targetFood.transform.position);
                        // If the navigator rejects the path, the food is dropped for now and the
                        // hunger check runs again next frame.
                        if (navigator.headedToDestination)
                        {
                            navigatingToFood = true;
                        }
                        else // path was invalid or blocked in some way
                        {
                            targetFood = null;
                            need = Need.None;
                        }
                    }
                }
            }
        }

        // Only idle followers more than 4 units from the player walk back toward them.
        if (need == Need.None && !navigator.headedToDestination && Vector3.Distance(player.transform.position, transform.position) > 4f)
        {
            // Follow the player if no other need
            navigator.SetDestination(player.transform.position);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Food is picked up only while hungry, and it fills food and starts a delivery at the same
        // time.
        if (need == Need.Hunger)
        {
            Food foodItem = collision.GetComponent<Food>();
            if (foodItem)
            {
                food = 1; // consume the food item
                Destroy(foodItem.gameObject);

                hasFood = true;
                carryingFoodVisual.SetActive(true);
                need = Need.Deliver;
                waitToDeliver = 0;
                targetFood = null;
                navigatingToFood = false;

                navigator.Stop();
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Ship"))
        {
            if (hasFood)
            {
                hasFood = false;
                carryingFoodVisual.SetActive(false);
                navigatingToDeliveryZone = false;
                need = Need.None;

                Broken ship = collision.gameObject.GetComponent<Broken>();
                // Without a Broken component on the ship, the crystal is still spent but counts
                // toward nothing.
                if (ship)
                {
                    ship.crystalsApplied += 1;
                }

                navigator.Stop();
            }
        }
    }
}
