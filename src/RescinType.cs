/*
 * Nineteen theme kinds valued 0 to 18; reordering changes stored integer values.
 */
using UnityEngine;

public enum RescinType
{
    Unicorn,
    Spinner,
    Princess,
    Factory,
    Weapon,
    Shark,
    Watermelon,
    Cupcakes,
    Pizza,
    Strawberry,
    Candy,
    Dino,
    Pancake,
    Heroes,
    Knifes,
    Soccer,
    Insect,
    Bottle,
    Fortnite
}
