/*
 * Declares the pets scenes' choices for bandage colors, cake tools, cookie shapes, directions,
 * films, pastry bags, room shapes, syrups, and train and tree states, plus an interface for
 * objects an egg guide can hint at.
 */
using System;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public enum BandagePatchColor
    {
        White = 0,
        Brown = 1,
        Pink = 2,
        Blue = 3,
        DarkBlue = 4,
        Green = 5
    }

    /// <summary>
    /// Other is 20, which leaves 5 to 19 without members.
    /// </summary>
    public enum CakeToolTypeEnum
    {
        CakeMold = 0,
        CookieMole = 1,
        CupcakeMole = 2,
        PastryBag = 3,
        CakeBowl = 4,
        Other = 20
    }

    public enum CupCakeTypeEnum
    {
        CupCake = 0,
        StarCookie = 1,
        BeerCookie = 2,
        HeartCookie = 3
    }

    /// <summary>
    /// Members are distinct bits, but no [Flags] attribute is set, so Top | Left is 5 and prints as
    /// the number.
    /// </summary>
    public enum DirectionTypeEnum
    {
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8
    }

    public enum FilmType
    {
        Animal = 0,
        Pet = 1,
        Crab = 2,
        Chicken = 3,
        Unicorn = 4,
        Dragon = 5,
        Bird = 6,
        Snake = 7
    }

    public interface IEggGuideInteract
    {
        void ListenToInteract(Action<IEggGuideInteract> interactCallback);
        Vector3 GetPosition();
        void ToggleHint(bool on);
    }

    public enum PastryBagTypeEnum
    {
        PastryBag01 = 0,
        PastryBag02 = 1,
        PastryBag03 = 2,
        PastryBag04 = 3,
        PastryBag05 = 4,
        PastryBag06 = 5
    }

    public enum SpecialRoomTypeEnum
    {
        Rectangle = 0,
        HangTop = 1,
        HangSide = 2,
        Grass = 3
    }

    public enum SyrupFlavor
    {
        Pink = 0,
        Blue = 1,
        Green = 2,
        /// <summary>
        /// None is -1, so an unset field is Pink, not None.
        /// </summary>
        None = -1
    }

    public enum TrainStateEnum
    {
        Stop = 0,
        Drag = 1,
        Slip = 2
    }

    public enum TreeStateEnum
    {
        Idle = 0,
        Happy = 1
    }
}
