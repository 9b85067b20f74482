/*
 * Seven achievement identifiers, numbered 0 to 6 in declaration order.
 */
using UnityEngine;

public enum AchievementsEnum {
    MergeExplorer,
    NoviceMerger,
    TinySpender,
    LittleFarmer,
    GottaTapFast,
    Unpacker,
    MysteryHero
}
