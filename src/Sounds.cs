/*
 * Maps each sound effect to its file name and forwards calls to AudioManager. Calling loadSound
 * ahead of time registers the file, so the first playSound does not have to register it and log a
 * warning.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sounds {
    public enum ESound {brick, coin, door, hurt, bettleCrush, spring, cannonShoot, cannonExplosion, cannonBallFall, kong,
        kongBullet, kongDie, brickWalk, switch1, switch2, jump};

    /// <summary>
    /// The key and file name differ for switch1 and kongBullet; a sound missing from this table
    /// throws on lookup.
    /// </summary>
    public static Dictionary<ESound, string> audioPath = new Dictionary<ESound,string> {
        {ESound.brick, "brick.wav"},
        {ESound.coin, "coin.wav"},
        {ESound.door, "door.wav"},
        {ESound.hurt, "hurt.wav"},
        {ESound.bettleCrush, "bettleCrush.wav"},
        {ESound.spring, "spring.wav"},
        {ESound.cannonShoot, "cannonShoot.wav"},
        {ESound.cannonExplosion, "cannonExplosion.wav"},
        {ESound.cannonBallFall, "cannonBallFall.wav"},
        {ESound.kong, "kong.wav"},
        {ESound.kongBullet, "kongBulletDestroy.wav"},
        {ESound.kongDie, "kongDie.wav"},
        {ESound.brickWalk, "brickWalk.wav"},
        {ESound.switch1, "switch.wav"},
        {ESound.switch2, "switch2.wav"},
        {ESound.jump, "jump.wav"}
    };

    public static void playSound(ESound sound) {
        AudioManager.Play(audioPath[sound]);
    }

    /// <summary>
    /// volume is passed through to the plugin; the one-argument overload plays at 1.
    /// </summary>
    public static void playSound(ESound sound, float volume) {
        AudioManager.Play(audioPath[sound], volume);
    }

    public static void loadSound(ESound sound) {
        AudioManager.LoadSound(audioPath[sound]);
    }

}
