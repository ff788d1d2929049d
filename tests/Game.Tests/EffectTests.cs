/*
 * Runs visual effects in the scene and checks their lifetimes and end states as time is stepped.
 * Coins from a copper boom, the hero's fireball, the jump, a sprite animator loaded from a zip of
 * PNGs, the stage mask and the partner sprites are each driven through their sequence. Collisions
 * are sent as OnCollisionEnter2D messages rather than through physics. Spawned effects are found
 * among PlayerLoop.Roots by name, and a destroyed object then compares equal to null.
 */
using System;
using System.IO;
using System.Linq;
using MainScene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : SceneTest
{
    /// <summary>
    /// Every scene root with that name, so a test can count spawned effects or see that they are
    /// gone.
    /// </summary>
    static GameObject[] Roots(string name)
    {
        return PlayerLoop.Roots.Where(g => g.name == name).ToArray();
    }

    static void Hit(GameObject go, GameObject other)
    {
        // Delivers the collision message by hand, so handlers run at once whatever the objects'
        // positions.
        go.SendMessage("OnCollisionEnter2D", new Collision2D(other));
    }

    [Fact]
    public void CopperBoomThrowsCoinsThatShowCopper()
    {
        Start();
        ShowGetCopperText.getCopper = 40;
        MonsterView.sBoomEffect();
        // The boom spawns three coins, Coin0 to Coin2. They still exist after 1.9 seconds and are
        // destroyed by 2.1 seconds. Each leaves a float text reading "10".
        GameObject[] coins = Roots("Coin0").Concat(Roots("Coin1")).Concat(Roots("Coin2")).ToArray();
        Assert.Equal(3, coins.Length);
        PlayerLoop.Run(1.9f);
        Assert.Empty(Roots("Coins"));
        Assert.All(coins, c => Assert.True(c != null));
        PlayerLoop.Run(0.2f);
        Assert.All(coins, c => Assert.True(c == null));
        Text[] texts = GameObject.Find("Main/FloatText").GetComponentsInChildren<Text>();
        Assert.Equal(new[] { "10", "10", "10" }, texts.Select(t => t.text));
    }

    [Fact]
    public void CoinForceStopsOnASettledLanding()
    {
        Start();
        MonsterView.sBoomEffect();
        GameObject coin = Roots("Coin0")[0];
        GameObject ground = new GameObject("Ground") { tag = "Ground" };
        ConstantForce2D force = coin.GetComponent<ConstantForce2D>();
        // Ground hits at y=2 and then y=1 do not count as settled. The untagged wall is ignored. A
        // second ground hit at the unchanged y=1 then turns off the coin's constant force.
        coin.transform.position = new Vector3(1, 2, 0);
        Hit(coin, ground);
        coin.transform.position = new Vector3(1, 1, 0);
        Hit(coin, ground);
        Hit(coin, new GameObject("Wall"));
        Assert.True(force.enabled);
        Hit(coin, ground);
        Assert.False(force.enabled);
    }

    [Fact]
    public void FireballSpawnsInRangeAndExplodesOnTheMonster()
    {
        Start();
        HeroAttackEffect hae = GameObject.Find("Main/Hero").GetComponent<HeroAttackEffect>();
        // Indexes -1 and 1 spawn nothing, and only index 0 spawns one Fireball.
        hae.PlayEffect(-1);
        hae.PlayEffect(1);
        Assert.Empty(Roots("Fireball"));
        hae.PlayEffect(0);
        GameObject fb = Roots("Fireball").Single();
        PlayerLoop.Step(0.02f);
        // Hitting an unrelated object makes no explosion. Hitting the monster spawns one Boom and
        // removes the rigidbody. It also turns off the collider, particle emission and looping,
        // and the trail, and the fireball is gone within 1.1 seconds.
        Hit(fb, new GameObject("Other"));
        Assert.Empty(Roots("Boom"));
        Hit(fb, GameObject.Find("Main/Monster"));
        Assert.Single(Roots("Boom"));
        Assert.Null(fb.GetComponent<Rigidbody2D>());
        Assert.False(fb.GetComponent<CircleCollider2D>().enabled);
        ParticleSystem ps = fb.GetComponentInChildren<ParticleSystem>();
        Assert.False(ps.enableEmission || ps.loop);
        Assert.False(fb.GetComponentInChildren<TrailRenderer>().enabled);
        PlayerLoop.Run(1.1f);
        Assert.True(fb == null);
    }

    [Fact]
    public void TapMakesTheTestObjectJump()
    {
        Start();
        Transform jump = GameObject.Find("Main/Hero/Jump").transform;
        Tap();
        // Just after a tap the Jump object is between 0.01 and 1 high, and after 1.1 seconds it
        // rests at y=3, to three decimals.
        Assert.InRange(jump.position.y, 0.01f, 1);
        PlayerLoop.Run(1.1f);
        Assert.Equal(3, jump.position.y, 3);
    }

    [Fact]
    public void ZipPNGReadPlaysTheSpriteAnimator()
    {
        // Console output is captured to count "Play" lines and restored in finally even if an
        // assert fails. The animator must finish within 0.6 seconds, and across the further 10
        // seconds "Play" is printed only twice in total.
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        bool done = false;
        try
        {
            Start();
            GameObject.Find("Main/Hero/SpriteTest").GetComponent<SpriteAnimator>().onComplete = () => done = true;
            PlayerLoop.Run(0.6f);
            Assert.True(done);
            PlayerLoop.Run(10);
        }
        finally { Console.SetOut(old); }
        Assert.Equal(2, log.ToString().Split('\n').Count(l => l.Trim() == "Play"));
    }

    [Fact]
    public void MaskAnimShowsTheStageThenHides()
    {
        Start();
        MaskAnim ma = GameObject.Find("Main/BigCheckpoint").GetComponent<ShowBigCheckpointView>().MaskAnim.GetComponent<MaskAnim>();
        ma.gameObject.SetActive(true);
        // At 1.7 seconds the mask is white with stage "3" shown in black. By 3.3 seconds the
        // object is inactive and the mask is clear, with halves L and R moved out to x=-500 and
        // x=500.
        ma.gameObject.SendMessage("PlayAnim", 3);
        PlayerLoop.Run(1.7f);
        Assert.Equal("3", ma.text.text);
        Assert.Equal(Color.white, ma.mask.color);
        Assert.Equal(Color.black, ma.text.color);
        PlayerLoop.Run(1.6f);
        Assert.False(ma.gameObject.activeSelf);
        Assert.Equal(Color.clear, ma.mask.color);
        Assert.Equal(new Vector2(-500, 0), ((RectTransform)ma.L.transform).anchoredPosition);
        Assert.Equal(new Vector2(500, 0), ((RectTransform)ma.R.transform).anchoredPosition);
    }

    [Fact]
    public void PartnerAnimShowsSpriteOrDeath()
    {
        Start();
        PartnerAnim pa = GameObject.Find("Main/Partners/15101").GetComponent<PartnerAnim>();
        string p = "Main/Partners/15101/";
        Assert.False(Shown(p + "PartnerSprite"));
        // Each change to Show, Death or Remove shows up only after a frame step, which then
        // toggles between the sprite and death objects.
        pa.Show = true;
        pa.Init();
        PlayerLoop.Step(0.02f);
        Assert.True(Shown(p + "PartnerSprite") && !Shown(p + "PartnerDeath"));
        pa.Death = true;
        PlayerLoop.Step(0.02f);
        Assert.True(!Shown(p + "PartnerSprite") && Shown(p + "PartnerDeath"));
        pa.Remove();
        PlayerLoop.Step(0.02f);
        Assert.False(Shown(p + "PartnerSprite") || Shown(p + "PartnerDeath"));
    }
}
