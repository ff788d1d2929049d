/*
 * Popup listing the rewards of a reset. The static reward values must be set before Show, which
 * writes them through the instance captured in Awake. Use passes the confirmation on to UseReset
 * when one is assigned.
 */
using System;
using UnityEngine;
using MainScene;
using UnityEngine.UI;
using GProtocol;
using PartnerConfig;

public class ResetLevelUI : MonoBehaviour
{
    public Text ShowLevelReward;
    public Text ShowPartnersReward;
    public Text ShowCheckpointReward;
    static ResetLevelUI self;
    static WindowManager wm;

    public static int LevelReward { get; set; }
    public static int PartnersReward { get; set; }
    public static int CheckpointReward { get; set; }
    /// <summary>
    /// Assigned by other code; Use does nothing while it is null.
    /// </summary>
    public static Action UseReset { get; set; }

    void Awake()
    {
        self = this;
        wm = GetComponent<WindowManager>();
    }

    public static void Show()
    {
        self.ShowLevelReward.text = LevelReward.ToString();
        self.ShowPartnersReward.text = PartnersReward.ToString();
        self.ShowCheckpointReward.text = CheckpointReward.ToString();
        wm.SwitchToShow();
    }

    public void Use()
    {
        if (ResetLevelUI.UseReset != null)
            ResetLevelUI.UseReset();
    }
}
