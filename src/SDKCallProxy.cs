/*
 * Sends in-app purchases to the native side and grants their rewards when a purchase completes.
 * Buy looks up the display text and price for a product id and passes them to
 * SDKInterfaceCall.Buy. BuyOk then adds ingots, copper or quakebit through HeroModel's static
 * methods and saves the player data. The remaining methods forward to SDKInterfaceCall.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MainScene;

public class SDKCallProxy : MonoBehaviour
{
    /// <summary>
    /// The keys must match buydes: Buy checks only buydes before reading this table, so a key
    /// present in buydes alone would throw KeyNotFoundException.
    /// </summary>
    public static Dictionary<string, string> buyprice = new Dictionary<string, string>()
    {
       {"2801","1000"},
       {"2802","100"},
       {"2803","500"},
       {"2804","1000"},
       {"2805","1500"},
       {"2806","2000"},
       {"2807","500"},
       {"2808","1000"},
       {"2809","3000"}
    };

    public static Dictionary<string, string> buydes = new Dictionary<string, string>()
    {
        {"2801","首充礼包"},
        {"2802","100元宝"},
        {"2803","600元宝"},
        {"2804","1300元宝"},
        {"2805","2000元宝"},
        {"2806","2700元宝"},
        {"2807","50圣物"},
        {"2808","120圣物"},
        {"2809","500圣物"}
    };

    public void Buy(string id)
    {
        // An unknown id is ignored, and nothing is sent to the native side.
        if (buydes.ContainsKey(id))
        {
            SDKInterfaceCall.Buy(id, buydes[id], buyprice[id]);
        }
    }

    public void BuyOk(string id)
    {
        switch (id)
        {
            case "2801":
                // The first-purchase reward is granted once: 1000 ingots, 1000 * 200 = 200000
                // copper and 1000 / 10 = 100 quakebit. On a repeat purchase, the hide and success
                // calls and the flag still run.
                if (!StartCommand.first)
                {
                    HeroModel.sAddIngot(1000);
                    HeroModel.sUpCopper(1000 * 200);
                    HeroModel.sUpQuakebit(1000 / 10);
                }
                FirstRecharge.Hide();
                FirstRecharge.BuySuccess();
                StartCommand.first = true;
                break;
            case "2802":
                HeroModel.sAddIngot(100);
                break;
            case "2803":
                HeroModel.sAddIngot(600);
                break;
            case "2804":
                HeroModel.sAddIngot(1300);
                break;
            case "2805":
                HeroModel.sAddIngot(2000);
                break;
            case "2806":
                HeroModel.sAddIngot(2700);
                break;
            case "2807":
                HeroModel.sUpQuakebit(50);
                break;
            case "2808":
                HeroModel.sUpQuakebit(120);
                break;
            case "2809":
                HeroModel.sUpQuakebit(500);
                break;
        }
        // Runs for every id, including an id that no case matches.
        StartCommand.SavePlayerData();
    }

    public void MoreGame()
    {
        SDKInterfaceCall.MoreGame();
    }

    public void ShowInputName()
    {
        SDKInterfaceCall.ShowInputName();
    }
}
