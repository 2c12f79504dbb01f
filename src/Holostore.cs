using UnityEngine;

/// <summary>
/// Holo store: PlayerControls chooses an item by name and buys it; a copy of the chosen product
/// then appears at the purchase platform, unless PlatformBuy says a product already stands there.
/// </summary>
public class Holostore : MonoBehaviour
{
    // Pedestals and products, each named after its item.
    public GameObject[] pedestals;
    public GameObject[] products;

    // Point of the purchase platform where I put the product bought.
    public Transform platformPoint;

    // True while a product stands on the purchase platform.
    public bool Obstacle;

    private string _chosen;

    /* I memorize the chosen item and I show only its pedestal. */
    public void SetActivePedestral(string item)
    {
        _chosen = item;
        foreach (GameObject pedestal in pedestals)
        {
            pedestal.SetActive(pedestal.name == item);
        }
    }

    /* I put a copy of the chosen product on the platform, if the platform is free; with no item chosen no product matches. */
    public void Buy()
    {
        if (Obstacle) { return; }

        foreach (GameObject product in products)
        {
            if (product.name == _chosen)
            {
                Instantiate(product, platformPoint.position, platformPoint.rotation);
            }
        }
    }
}
