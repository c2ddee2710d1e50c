/*
 * Animates a pile of treasure for the coin count read from ProfileData.VaultCoins when the
 * component starts. A coroutine spends that count one frame at a time, spawning one sprite per
 * frame. While enough value remains, it sometimes spawns a larger piece that uses up more of the
 * count at once. Every sprite is tinted by how much has been poured so far and given a sorting
 * order below the one before it.
 */
using UnityEngine;
using System.Collections;

public class CoinPile : MonoBehaviour {

    public GameObject CoinDrops;
    public GameObject Chalices;
    public GameObject Crowns;
    public GameObject Emeralds;
    public GameObject Diamonds;
    /// <summary>
    /// Total value to pour, read once in Start.
    /// </summary>
    int Amount;

    /// <summary>
    /// Running count of value already poured, used to brighten later sprites.
    /// </summary>
    float CurColor;
    float ColorIncrement;
    /// <summary>
    /// Negated for sortingOrder, so the first sprite gets 32000 and each later one sorts one lower,
    /// drawing behind earlier sprites.
    /// </summary>
    int CurLayer = -32000;

    // Use this for initialization
    void Start ()
    {
        Amount = ProfileData.VaultCoins;
        // Converts poured value into a 0 to 1 brightness share, e.g. with 1000 coins each unit
        // adds 0.001.
        ColorIncrement = 1 / (float)Amount;
        StartCoroutine("PourGold");
    }


    IEnumerator PourGold()
    {
        Time.timeScale = 1;
        // The loop's own i-- plus each subtraction below gives the piece's full value, for example
        // 299 + 1 = 300 for a diamond; with Amount zero or less nothing spawns.
        for (int i = Amount;i > 0;i--)
        {                           

            if(i > 8000)
            {
                // Random.Range with ints excludes the maximum, so rand > 70 passes for 71 to 99, a
                // 29 in 100 chance.
                int rand = Random.Range(0, 100);
                if (rand > 70)
                {
                    i = i - 299;

                    GameObject newdiamond = (GameObject)Object.Instantiate(Diamonds, transform.position, transform.rotation);
                    newdiamond.GetComponent<SpriteRenderer>().sortingOrder = -CurLayer;
                    // Gray level starts at 0.05 and rises with poured value, e.g. after 500 of
                    // 1000 coins it is 0.55.
                    newdiamond.GetComponent<SpriteRenderer>().color = new Color(ColorIncrement * CurColor + .05f, ColorIncrement * CurColor + .05f, ColorIncrement * CurColor + .05f);
                    // Matches the 300 units this diamond consumed, keeping CurColor equal to value
                    // poured.
                    CurColor = CurColor + 300;
                    CurLayer++;                   
                    yield return new WaitForEndOfFrame();
                    continue;
                }                
            }

            // A failed diamond roll falls through to this cheaper tier, and the same holds down to
            // the plain coin.
            if (i > 4000)
            {
                int rand = Random.Range(0, 100);
                if (rand > 70)
                {
                    i = i - 99;
                    GameObject newemerald = (GameObject)Object.Instantiate(Emeralds, transform.position, transform.rotation);
                    newemerald.GetComponent<SpriteRenderer>().sortingOrder = -CurLayer;
                    newemerald.GetComponent<SpriteRenderer>().color = new Color(ColorIncrement * CurColor + .05f, ColorIncrement * CurColor + .05f, ColorIncrement * CurColor + .05f);
                    CurColor = CurColor + 100;
                    CurLayer++;
                    yield return new WaitForEndOfFrame();
                    continue;
                }
            }

            if (i > 2000)
            {
                int rand = Random.Range(0, 100);
                if (rand > 70)
                {
                    i = i - 49;
                    GameObject newcrown = (GameObject)Object.Instantiate(Crowns, transform.position, transform.rotation);
                    newcrown.GetComponent<SpriteRenderer>().sortingOrder = -CurLayer;
                    newcrown.GetComponent<SpriteRenderer>().color = new Color(ColorIncrement * CurColor + .05f, ColorIncrement * CurColor + .05f, ColorIncrement * CurColor + .05f);
                    CurColor = CurColor + 50;
                    CurLayer++;
                    yield return new WaitForEndOfFrame();
                    continue;
                }
            }

            if (i > 500)
            {
                int rand = Random.Range(0, 100);
                if (rand > 70)
                {
                    i = i - 24;
                    GameObject newchalice = (GameObject)Object.Instantiate(Chalices, transform.position, transform.rotation);
                    newchalice.GetComponent<SpriteRenderer>().sortingOrder = -CurLayer;
                    newchalice.GetComponent<SpriteRenderer>().color = new Color(ColorIncrement * CurColor + .05f, ColorIncrement * CurColor + .05f, ColorIncrement * CurColor + .05f);
                    CurColor = CurColor + 25;
                    CurLayer++;
                    yield return new WaitForEndOfFrame();
                    continue;
                }
            }

            // Plain coins are the fallback for any value of i, consuming one unit each.
            GameObject newcoin = (GameObject)Object.Instantiate(CoinDrops, transform.position, transform.rotation);            
            newcoin.GetComponent<SpriteRenderer>().sortingOrder = -CurLayer;
            newcoin.GetComponent<SpriteRenderer>().color = new Color(ColorIncrement * CurColor + .05f, ColorIncrement * CurColor + .05f, ColorIncrement * CurColor + .05f);
            CurColor++;
            CurLayer++;
            yield return new WaitForEndOfFrame();
        }
        // Leaves the time scale at normal speed after the last sprite.
        Time.timeScale = 1;
    }
}
