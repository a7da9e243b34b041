/*
 * Rolls new gear pieces and turns them into display text and summed character stats. Each creator
 * builds a GearBase, sets its slot type, then hands it to CaculatorGear. CaculatorGear picks an
 * image index weighted toward the low end of a range, draws one to three bonus properties, and
 * scales the base, speed and bonus values from the tables in the value field. The ShowInfo methods
 * and getValueGear read back the parallel indexProperties and valueProperties lists that
 * CaculatorGear fills, so the property numbering must match across all of them. Other scripts
 * reach the component through the static Instance set in Awake, and the Get*Char and Check*
 * methods scan the gear lists held by AddGearControl.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CreateGearControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read through the class name. It is null until that Awake runs, and if
    /// several objects carry this component, whichever Awake runs last is the one kept.
    /// </summary>
    public static CreateGearControl Instance;

    /// <summary>
    /// Stat tables per slot, indexed by image index. Each entry has a DefaultValue pair and a
    /// speedDefault pair that CaculatorGear interpolates between, plus a value list whose positions
    /// are the property numbers, each with a LimitValue pair. Every indexImage the creators can
    /// produce needs an entry here for its slot, or the lookups throw.
    /// </summary>
    public ListValueGearProperties value;

    /// <summary>
    /// Display names per slot, indexed by the gear's image index. NameGear picks among these five
    /// arrays by slot type 0 to 4, in this field order.
    /// </summary>
    public string[] ListNameWeapon;
    public string[] ListNameHelmet;
    public string[] ListNameBody;
    public string[] ListNameRing;
    public string[] ListNameWing;

    /// <summary>
    /// Sprites per slot, indexed like the name arrays. ImgGear selects among the five in this
    /// order, so each array needs an element at every image index in use.
    /// </summary>
    public Sprite[] ListImgWeapon;
    public Sprite[] ListImgHelmet;
    public Sprite[] ListImgBody;
    public Sprite[] ListImgRing;
    public Sprite[] ListImgWing;

    /// <summary>
    /// Registers the component in Instance during Awake, so code in other objects' Start or later
    /// can call it without holding a reference.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {

    }

    /// <summary>
    /// The picture of the piece of that slot (0 weapon, 1 helmet, 2 body, 3 ring, 4 wing) and image.
    /// </summary>
    public Sprite ImgGear(int type, int index)
    {
        // Each call builds a fresh array of the five sprite arrays and indexes it twice. A type
        // outside 0 to 4, or an index past the end of the chosen array, throws
        // IndexOutOfRangeException instead of returning null.
        return new[] { ListImgWeapon, ListImgHelmet, ListImgBody, ListImgRing, ListImgWing }[type][index];
    }

    /// <summary>
    /// Same lookup as ImgGear but over the name arrays, with the same slot order 0 weapon to 4
    /// wing. Bad indices throw rather than return null.
    /// </summary>
    public string NameGear(int type, int index)
    {
        return new[] { ListNameWeapon, ListNameHelmet, ListNameBody, ListNameRing, ListNameWing }[type][index];
    }

    /// <summary>
    /// Returns the first weapon in AddGearControl's list whose isSelect is set, scanning from index
    /// 0. If several are flagged, only the earliest is returned. Null means no weapon is flagged or
    /// the list is empty.
    /// </summary>
    public GearBase GetWeaponChar()
    {
        for (int i = 0; i < AddGearControl.listweapon.listweapon.Count; i++)
        {
            if (AddGearControl.listweapon.listweapon[i].isSelect)
            {
                return AddGearControl.listweapon.listweapon[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Same first-flagged scan as GetWeaponChar, over the helmet list; null when no helmet has
    /// isSelect set.
    /// </summary>
    public GearBase GetHelmetChar()
    {

        for (int i = 0; i < AddGearControl.listhelmet.listhelmet.Count; i++)
        {
            if (AddGearControl.listhelmet.listhelmet[i].isSelect)
            {
                return AddGearControl.listhelmet.listhelmet[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Same first-flagged scan over the body list; getValueGear adds a body's base value to Amor.
    /// </summary>
    public GearBase GetBodyChar()
    {
        for (int i = 0; i < AddGearControl.listbody.listbody.Count; i++)
        {
            if (AddGearControl.listbody.listbody[i].isSelect)
            {
                return AddGearControl.listbody.listbody[i];
            }
        }

        return null;
    }
    /// <summary>
    /// Same first-flagged scan over the ring list; the result, or null, can go straight into
    /// getValueGear's gRing.
    /// </summary>
    public GearBase GetRingChar()
    {
        for (int i = 0; i < AddGearControl.listring.listring.Count; i++)
        {
            if (AddGearControl.listring.listring[i].isSelect)
            {
                return AddGearControl.listring.listring[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Same first-flagged scan over the wing list; a null result is skipped by getValueGear.
    /// </summary>
    public GearBase GetWingChar()
    {
        for (int i = 0; i < AddGearControl.listwing.listwing.Count; i++)
        {
            if (AddGearControl.listwing.listwing[i].isSelect)
            {
                return AddGearControl.listwing.listwing[i];
            }
        }

        return null;
    }
    /// <summary>
    /// Builds one piece of slot typeGear with a fixed image. Both image bounds passed to
    /// CaculatorGear equal imageIndex, so its weighted pick has one choice and indexImage always
    /// ends up as imageIndex. rndValue picks the quality band: pass 0 to 99 to force one, or leave
    /// the default to roll.
    /// </summary>
    public GearBase CreateGear(int imageIndex, int typeGear, int rndValue = 101)
    {
        // A new piece starts at level 0 with no upgrade bonus. getValueGear adds valueUpgrade to
        // OriValue, so at first only the base value counts. TypeGear must be set before
        // CaculatorGear runs, because it switches on it to choose the stat table.
        GearBase gear = new GearBase();
        gear.TypeGear = typeGear;
        gear.levelGear = 0;
        gear.valueUpgrade = 0;

        // 101 marks a value that was not supplied: the integer Random.Range(0, 100) returns 0 to
        // 99, so it never yields 101. Any other value, including 100, is used as given.
        if (rndValue == 101)
            rndValue = UnityEngine.Random.Range(0, 100);

        // Three bands over 0 to 99. Values 0 to 75 (76%) give scale 0 to 1, 76 to 95 (20%) give 1
        // to 2, and 96 to 99 (4%) give 2 to 3. Negative values fall in the first band. The first
        // argument stores the band's percentage in TypeRate. Example: rndValue 80 lands in the
        // middle band, so TypeRate is 20 and each stat lands between one and two thirds of its
        // range.
        if (rndValue < 76)
        {
            CaculatorGear(gear, 76f, imageIndex, imageIndex, 0f, 1f);
        }
        else if (rndValue >= 76 && rndValue < 96)
        {
            CaculatorGear(gear, 20f, imageIndex, imageIndex, 1f, 2f);
        }
        else
        {
            // Reached for 96 and above, so a caller passing 100 or more (other than 101) also gets
            // the top band, scale 2 to 3.
            CaculatorGear(gear, 4f, imageIndex, imageIndex, 2f, 3f);
        }
        return gear;
    }
    public GearBase CreateFirstGear()
    {
        // Always a weapon (type 0) with image 1 in the lowest band, since 70 is below 76. Only the
        // scale inside that band and the bonus properties are random.
        return CreateGear(1, 0, 70);
    }
    /// <summary>
    /// Rolls a weapon whose image range depends on a difficulty string and a stage number. modemap
    /// must match one of the four lowercase strings exactly, or null is returned. Each stage
    /// bracket (up to 10, 20, 30) moves the lowest image up by one, and each difficulty step moves
    /// it by three: normal starts at 0, hard at 3, god at 6.
    /// </summary>
    public GearBase CreateNewWeapon(string modemap, int indexmap)
    {
        switch (modemap)
        {
            // Easy ignores indexmap and never rolls a band. It is always the lowest band, scale 0
            // to 1, with images 0 to 3 weighted 27:9:3:1 toward image 0.
            case "easy":
                {
                    GearBase weapongear = new GearBase();
                    weapongear.TypeGear = 0;
                    weapongear.levelGear = 0;
                    weapongear.valueUpgrade = 0;
                    CaculatorGear(weapongear, 76f, 0, 3, 0f, 1f);
                    return weapongear;
				}
            case "normal":
                {
                    GearBase weapongear = new GearBase();
                    weapongear.TypeGear = 0;
                    weapongear.levelGear = 0;
                    weapongear.valueUpgrade = 0;
                    // indexmap of 10 or less, including zero and negatives, uses this bracket.
                    if (indexmap <= 10)
                    {
                        // Rarer bands raise the value scale but lower the top of the image range:
                        // common draws from images 0 to 3, rare from 0 to 2, and the 4% band from
                        // 0 to 1. Example: rand 90 is rare, so CaculatorGear sees n = 2 and picks
                        // image 0, 1 or 2 with weights 9:3:1.
                        int rand = UnityEngine.Random.Range(0, 100);
                        if (rand < 76)
                        {
                            CaculatorGear(weapongear, 76f, 0, 3, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(weapongear, 20f, 0, 2, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(weapongear, 4f, 0, 1, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 20)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        
                        if (rand < 76)
                        {
                            CaculatorGear(weapongear, 76f, 1, 4, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(weapongear, 20f, 1, 3, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(weapongear, 4f, 1, 2, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 30)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        
                        if (rand < 76)
                        {
                            CaculatorGear(weapongear, 76f, 2, 5, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(weapongear, 20f, 2, 4, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(weapongear, 4f, 2, 3, 2f, 3f);
                        }
                    }
                    // If indexmap is above 30, none of the brackets run, and the weapon is
                    // returned with only TypeGear, levelGear and valueUpgrade set.
                    return weapongear;
				}
            // Hard follows the normal pattern shifted up three images: stages up to 10 draw common
            // images from 3 to 6, up to 20 from 4 to 7, and up to 30 from 5 to 8.
            case "hard":
                {
                    GearBase weapongear = new GearBase();
                    weapongear.TypeGear = 0;
                    weapongear.levelGear = 0;
                    weapongear.valueUpgrade = 0;
                    // Same three-way roll as normal. Only the image bounds differ, so the value
                    // scale bands (0–1, 1–2, 2–3) and their 76/20/4 odds are unchanged.
                    if (indexmap <= 10)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        if (rand < 76)
                        {
                            CaculatorGear(weapongear, 76f, 3, 6, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(weapongear, 20f, 3, 5, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(weapongear, 4f, 3, 4, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 20)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        
                        if (rand < 76)
                        {
                            CaculatorGear(weapongear, 76f, 4, 7, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(weapongear, 20f, 4, 6, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(weapongear, 4f, 4, 5, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 30)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        
                        if (rand < 76)
                        {
                            CaculatorGear(weapongear, 76f, 5, 8, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(weapongear, 20f, 5, 7, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(weapongear, 4f, 5, 6, 2f, 3f);
                        }
                    }
                    
                    return weapongear;
				}
            // God shifts the pattern by six images but stops the top at 10. Stages 11 to 20 draw
            // common images from 7 to 10, and stages 21 to 30 draw from 8 to 10, so the value
            // tables need entries up to index 10.
            case "god":
                {
                    GearBase weapongear = new GearBase();
                    weapongear.TypeGear = 0;
                    weapongear.levelGear = 0;
                    weapongear.valueUpgrade = 0;
                    if (indexmap <= 10)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        if (rand < 76)
                        {
                            CaculatorGear(weapongear, 76f, 6, 9, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(weapongear, 20f, 6, 8, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(weapongear, 4f, 6, 7, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 20)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        
                        if (rand < 76)
                        {
                            CaculatorGear(weapongear, 76f, 7, 10, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(weapongear, 20f, 7, 9, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(weapongear, 4f, 7, 8, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 30)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        
                        if (rand < 76)
                        {
                            // With bounds 8 and 10, the weights are 9:3:1 for images 8, 9 and 10.
                            CaculatorGear(weapongear, 76f, 8, 10, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(weapongear, 20f, 8, 9, 1f, 2f);
                        }
                        else
                        {
                            // Equal bounds leave CaculatorGear a single choice, so this band
                            // always yields image 8.
                            CaculatorGear(weapongear, 4f, 8, 8, 2f, 3f);
                        }
                    }
                    
                    return weapongear;
                }
            default:
                break;
        }
        return null;
    }
    /// <summary>
    /// Uses the same difficulty strings and stage brackets as CreateNewWeapon, producing a slot
    /// type 1 piece. An unknown modemap returns null.
    /// </summary>
    public GearBase CreateNewHelmet(string modemap, int indexmap)
    {
        switch (modemap)
        {
            case "easy":
                {
                    GearBase gearsort = new GearBase();
                    // TypeGear 1 makes CaculatorGear read value.helmet, and getValueGear later
                    // adds this piece's base value to Heal.
                    gearsort.TypeGear = 1;
                    gearsort.levelGear = 0;
                    gearsort.valueUpgrade = 0;
                    // Easy always uses the lowest band, with images 0 to 3 weighted toward 0.
                    CaculatorGear(gearsort, 76f, 0, 3, 0f, 1f);
                    return gearsort;
                }
            case "normal":
                {
                    GearBase gearsort = new GearBase();
                    gearsort.TypeGear = 1;
                    gearsort.levelGear = 0;
                    gearsort.valueUpgrade = 0;
                    if (indexmap <= 10)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 0, 3, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 0, 2, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 0, 1, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 20)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 1, 4, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 1, 3, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 1, 2, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 30)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);

                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 2, 5, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 2, 4, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 2, 3, 2f, 3f);
                        }
                    }

                    // Stages above 30 skip every bracket, so the returned helmet has no image,
                    // stats or properties filled in.
                    return gearsort;
				}
            // Hard brackets start three images higher than normal, as for weapons.
            case "hard":
                {
                    GearBase gearsort = new GearBase();
                    gearsort.TypeGear = 1;
                    gearsort.levelGear = 0;
                    gearsort.valueUpgrade = 0;
                    if (indexmap <= 10)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 3, 6, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 3, 5, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 3, 4, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 20)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);

                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 4, 7, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 4, 6, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 4, 5, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 30)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);

                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 5, 8, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 5, 7, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 5, 6, 2f, 3f);
                        }
                    }
                    return gearsort;
                }
            // God brackets start six images higher than normal, with the common and rare bands
            // topping out at image 10 or 9.
            case "god":
                {
                    GearBase gearsort = new GearBase();
                    gearsort.TypeGear = 1;
                    gearsort.levelGear = 0;
                    gearsort.valueUpgrade = 0;
                    if (indexmap <= 10)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 6, 9, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 6, 8, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 6, 7, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 20)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);

                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 7, 10, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 7, 9, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 7, 8, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 30)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);

                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 8, 10, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 8, 9, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 8, 0, 2f, 3f);
                        }
                    }
                    return gearsort;
                }
            default:
                break;
        }
        return null;
    }
    /// <summary>
    /// Body version of the difficulty and stage roll, producing slot type 2. An unknown modemap
    /// returns null.
    /// </summary>
    public GearBase CreateNewBody(string modemap, int indexmap)
    {
        switch (modemap)
        {
            case "easy":
                {
                    GearBase gearsort = new GearBase();
                    // TypeGear 2 makes CaculatorGear read value.body; getValueGear adds the base
                    // value to Amor.
                    gearsort.TypeGear = 2;
                    gearsort.levelGear = 0;
                    gearsort.valueUpgrade = 0;
                    CaculatorGear(gearsort, 76f, 0, 3, 0f, 1f);
                    return gearsort;
                }
            case "normal":
                {
                    GearBase gearsort = new GearBase();
                    gearsort.TypeGear = 2;
                    gearsort.levelGear = 0;
                    gearsort.valueUpgrade = 0;
                    if (indexmap <= 10)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 0, 3, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 0, 2, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 0, 1, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 20)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 1, 4, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 1, 3, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 1, 2, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 30)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);

                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 2, 5, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 2, 4, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 2, 3, 2f, 3f);
                        }
                    }
                    // Stages above 30 fall through every bracket and return a body with only the
                    // three fields set above.
                    return gearsort;
                }
            case "hard":
                {
                    GearBase gearsort = new GearBase();
                    gearsort.TypeGear = 2;
                    gearsort.levelGear = 0;
                    gearsort.valueUpgrade = 0;
                    if (indexmap <= 10)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 3, 6, 0f, 1f);
                        }
                        else if (rand < 96)
                        {

                            CaculatorGear(gearsort, 20f, 3, 5, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 3, 4, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 20)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);

                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 4, 7, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 4, 6, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 4, 5, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 30)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);

                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 5, 8, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 5, 7, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 5, 6, 2f, 3f);
                        }
                    }
                    return gearsort;
                }
            // God body brackets run from images 6–9 up to 8–10 for common rolls, so value.body
            // needs entries through index 10.
            case "god":
                {
                    GearBase gearsort = new GearBase();
                    gearsort.TypeGear = 2;
                    gearsort.levelGear = 0;
                    gearsort.valueUpgrade = 0;
                    if (indexmap <= 10)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 6, 9, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 6, 8, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 6, 7, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 20)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 7, 10, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 7, 9, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 7, 8, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 30)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);

                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 8, 10, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 8, 9, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 8, 8, 2f, 3f);
                        }
                    }
                    return gearsort;
                }
            default:
                break;
        }
        return null;
    }
    /// <summary>
    /// Ring version of the difficulty and stage roll, producing slot type 3. An unknown modemap
    /// returns null. CreateGear can also produce wings, as type 4.
    /// </summary>
    public GearBase CreateNewRing(string modemap, int indexmap)
    {
        switch (modemap)
        {
            case "easy":
                {
                    GearBase gearsort = new GearBase();
                    // TypeGear 3 makes CaculatorGear read value.ring; getValueGear adds the ring's
                    // base value to DamageCrit.
                    gearsort.TypeGear = 3;
                    gearsort.levelGear = 0;
                    gearsort.valueUpgrade = 0;
                    CaculatorGear(gearsort, 76f, 0, 3, 0f, 1f);
                    return gearsort;
                }
            case "normal":
                {
                    GearBase gearsort = new GearBase();
                    gearsort.TypeGear = 3;
                    gearsort.levelGear = 0;
                    gearsort.valueUpgrade = 0;
                    if (indexmap <= 10)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 0, 3, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 0, 2, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 0, 1, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 20)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 1, 4, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 1, 3, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 1, 2, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 30)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 2, 5, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 2, 4, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 2, 3, 2f, 3f);
                        }
                    }
                    // Stages above 30 return a ring with no image or stats chosen, as in the other
                    // creators.
                    return gearsort;
                }
            case "hard":
                {
                    GearBase gearsort = new GearBase();
                    gearsort.TypeGear = 3;
                    gearsort.levelGear = 0;
                    gearsort.valueUpgrade = 0;
                    if (indexmap <= 10)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 3, 6, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 3, 5, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 3, 4, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 20)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 4, 7, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 4, 6, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 4, 5, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 30)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 5, 8, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 5, 7, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 5, 6, 2f, 3f);
                        }
                    }
                    return gearsort;
                }
            // God ring brackets match the body ones, including the fixed image 8 in the top band
            // of stages 21 to 30.
            case "god":
                {
                    GearBase gearsort = new GearBase();
                    gearsort.TypeGear = 3;
                    gearsort.levelGear = 0;
                    gearsort.valueUpgrade = 0;
                    if (indexmap <= 10)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);
                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 6, 9, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 6, 8, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 6, 7, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 20)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);

                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 7, 10, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 7, 9, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 7, 8, 2f, 3f);
                        }
                    }
                    else if (indexmap <= 30)
                    {
                        int rand = UnityEngine.Random.Range(0, 100);

                        if (rand < 76)
                        {
                            CaculatorGear(gearsort, 76f, 8, 10, 0f, 1f);
                        }
                        else if (rand < 96)
                        {
                            CaculatorGear(gearsort, 20f, 8, 9, 1f, 2f);
                        }
                        else
                        {
                            CaculatorGear(gearsort, 4f, 8, 8, 2f, 3f);
                        }
                    }
                    return gearsort;
                }
            default:
                break;
        }
        return null;
    }

    /// <summary>
    /// Fills g in place from the band and image range the caller chose: TypeRate, indexImage,
    /// defaultScale, OriValue, speedUpgrade and one to three bonus properties. scalevl1 to scalevl2
    /// is a band of width 1 inside 0 to 3, and every value is the table's first bound plus the
    /// range width times scale over 3. Each band therefore covers one third of each table range.
    /// </summary>
    private void CaculatorGear(GearBase g, float typeRate, int indeximg1, int indeximg2, float scalevl1, float scalevl2)
    {
        g.TypeRate = typeRate;
        // n counts the extra images above indeximg1; with equal bounds n is 0 and the image is
        // fixed.
        float n = indeximg2 - indeximg1;

        // Total weight 3^0 + 3^1 + … + 3^n; for example, 1 + 3 + 9 + 27 = 40 when n is 3.
        float sum = 0;
        for (int i = 0; i <= n; i++)
        {
            sum += Mathf.Pow(3, i);
        }
        // Maps a uniform 0-to-100 float roll onto 0 to sum, so rand marks a point along the
        // combined weight.
        float rand = UnityEngine.Random.Range(0f, 100f) * sum / 100f;

        // Walks the weights from largest to smallest: offset i owns weight 3^(n-i), which is
        // subtracted from rand when passed. For n = 3 and rand 30, offset 0 fails (30 > 27), rand
        // drops to 3, and offset 1 takes it (3 ≤ 9), giving image indeximg1 + 1. sum is reused for
        // the chosen offset and stays 0 if no step breaks.
        sum = 0;
        for (int i = 0; i <= n; i++)
        {
            if (rand <= Mathf.Pow(3, n - i))
            {
                sum = i;
                break;
            }
            else
            {
                rand -= Mathf.Pow(3, n - i);
            }
        }

        // RoundToInt turns the float offset back into an int before adding it to the lower bound.
        g.indexImage = indeximg1 + Mathf.RoundToInt(sum);

        // The integer Random.Range excludes 12 and gives 0 to 11. 0 to 5 mean one property (50%),
        // 6 to 9 mean two (about 33%), and 10 or 11 mean three (about 17%).
        int propertyCount = UnityEngine.Random.Range(0, 12);
        if (propertyCount < 6)
        {
            propertyCount = 1;
        }
        else if (propertyCount < 10)
        {
            propertyCount = 2;
        }
        else
        {
            propertyCount = 3;
        }

        // A single scale drawn inside the band drives both OriValue and speedUpgrade, so they rise
        // together. Each bonus property draws its own scale inside the same band.
        float ratevalue = UnityEngine.Random.Range(scalevl1, scalevl2);

        // defaultScale keeps the drawn scale itself, between scalevl1 and scalevl2, not the
        // one-third fraction used in the formulas.
        g.defaultScale = ratevalue;

        // A TypeGear outside 0 to 4 matches no case and leaves OriValue, speedUpgrade and both
        // property lists untouched.
        switch (g.TypeGear)
        {
            case 0:
                {
                    // First table value plus the absolute range width times scale over 3, then
                    // formatted with two decimals and parsed back to round to hundredths. Example:
                    // DefaultValue 10 and 40 with scale 1.5 gives 10 + 30 × 0.5 = 25.00. Because
                    // of Mathf.Abs, the result always starts at DefaultValue[0] and grows upward,
                    // whichever of the pair is larger.
                    g.OriValue = float.Parse((value.weapon[g.indexImage].DefaultValue[0] + Mathf.Abs(value.weapon[g.indexImage].DefaultValue[1] - value.weapon[g.indexImage].DefaultValue[0]) * ratevalue / 3).ToString("F"));
                    // speedUpgrade uses the same formula and the same scale over the speedDefault
                    // pair.
                    g.speedUpgrade = float.Parse((value.weapon[g.indexImage].speedDefault[0] + Mathf.Abs(value.weapon[g.indexImage].speedDefault[1] - value.weapon[g.indexImage].speedDefault[0]) * ratevalue / 3).ToString("F"));

                    for (int i = 0; i < propertyCount; i++)
                    {
                        // Each property picks a position in the entry's value list uniformly.
                        // Nothing stops the same position from being drawn twice; both are then
                        // stored, and getValueGear adds both. An empty value list leaves no valid
                        // position to read.
                        int indexPro = UnityEngine.Random.Range(0, value.weapon[g.indexImage].value.Count);

                        // indexProperties and valueProperties are appended together, so one
                        // position in both lists describes one property; the ShowInfo methods and
                        // getValueGear rely on this pairing. Both lists must already exist on a
                        // new GearBase.
                        g.indexProperties.Add(indexPro);


                        // Same interpolation as OriValue but over this property's LimitValue pair,
                        // with a fresh scale from the band, so properties on one piece can land at
                        // different points of the band.
                        float vl = float.Parse((value.weapon[g.indexImage].value[indexPro].LimitValue[0] + Mathf.Abs(value.weapon[g.indexImage].value[indexPro].LimitValue[1] - value.weapon[g.indexImage].value[indexPro].LimitValue[0]) * UnityEngine.Random.Range(scalevl1, scalevl2) / 3).ToString("F"));
                        g.valueProperties.Add(vl);
                    }
                    break;
                }
            case 1:
                {

                    // Same steps as the weapon case, reading value.helmet at the chosen image.
                    g.OriValue = float.Parse((value.helmet[g.indexImage].DefaultValue[0] + Mathf.Abs(value.helmet[g.indexImage].DefaultValue[1] - value.helmet[g.indexImage].DefaultValue[0]) * ratevalue / 3).ToString("F"));
                    g.speedUpgrade = float.Parse((value.helmet[g.indexImage].speedDefault[0] + Mathf.Abs(value.helmet[g.indexImage].speedDefault[1] - value.helmet[g.indexImage].speedDefault[0]) * ratevalue / 3).ToString("F"));

                    for (int i = 0; i < propertyCount; i++)
                    {
                        int indexPro = UnityEngine.Random.Range(0, value.helmet[g.indexImage].value.Count);

                        g.indexProperties.Add(indexPro);


                        float vl = float.Parse((value.helmet[g.indexImage].value[indexPro].LimitValue[0] + Mathf.Abs(value.helmet[g.indexImage].value[indexPro].LimitValue[1] - value.helmet[g.indexImage].value[indexPro].LimitValue[0]) * UnityEngine.Random.Range(scalevl1, scalevl2) / 3).ToString("F"));
                        g.valueProperties.Add(vl);
                    }
                    break;
                }
            case 2:
                {

                    // Same steps reading value.body; the property positions drawn here use the
                    // body numbering shown by ShowInfoBodyProperties.
                    g.OriValue = float.Parse((value.body[g.indexImage].DefaultValue[0] + Mathf.Abs(value.body[g.indexImage].DefaultValue[1] - value.body[g.indexImage].DefaultValue[0]) * ratevalue / 3).ToString("F"));
                    g.speedUpgrade = float.Parse((value.body[g.indexImage].speedDefault[0] + Mathf.Abs(value.body[g.indexImage].speedDefault[1] - value.body[g.indexImage].speedDefault[0]) * ratevalue / 3).ToString("F"));

                    for (int i = 0; i < propertyCount; i++)
                    {
                        int indexPro = UnityEngine.Random.Range(0, value.body[g.indexImage].value.Count);

                        g.indexProperties.Add(indexPro);


                        float vl = float.Parse((value.body[g.indexImage].value[indexPro].LimitValue[0] + Mathf.Abs(value.body[g.indexImage].value[indexPro].LimitValue[1] - value.body[g.indexImage].value[indexPro].LimitValue[0]) * UnityEngine.Random.Range(scalevl1, scalevl2) / 3).ToString("F"));
                        g.valueProperties.Add(vl);
                    }
                    break;
                }
            case 3:
                {
                    // Same steps reading value.ring; ring property positions run in the order
                    // ShowInfoRingProperties labels them.
                    g.OriValue = float.Parse((value.ring[g.indexImage].DefaultValue[0] + Mathf.Abs(value.ring[g.indexImage].DefaultValue[1] - value.ring[g.indexImage].DefaultValue[0]) * ratevalue / 3).ToString("F"));
                    g.speedUpgrade = float.Parse((value.ring[g.indexImage].speedDefault[0] + Mathf.Abs(value.ring[g.indexImage].speedDefault[1] - value.ring[g.indexImage].speedDefault[0]) * ratevalue / 3).ToString("F"));

                    for (int i = 0; i < propertyCount; i++)
                    {
                        int indexPro = UnityEngine.Random.Range(0, value.ring[g.indexImage].value.Count);

                        g.indexProperties.Add(indexPro);


                        float vl = float.Parse((value.ring[g.indexImage].value[indexPro].LimitValue[0] + Mathf.Abs(value.ring[g.indexImage].value[indexPro].LimitValue[1] - value.ring[g.indexImage].value[indexPro].LimitValue[0]) * UnityEngine.Random.Range(scalevl1, scalevl2) / 3).ToString("F"));
                        g.valueProperties.Add(vl);
                    }
                    break;
                }
            case 4:
                {
                    // Same steps reading value.wing, reached only when TypeGear is 4, which
                    // CreateGear can set.
                    g.OriValue = float.Parse((value.wing[g.indexImage].DefaultValue[0] + Mathf.Abs(value.wing[g.indexImage].DefaultValue[1] - value.wing[g.indexImage].DefaultValue[0]) * ratevalue / 3).ToString("F"));
                    g.speedUpgrade = float.Parse((value.wing[g.indexImage].speedDefault[0] + Mathf.Abs(value.wing[g.indexImage].speedDefault[1] - value.wing[g.indexImage].speedDefault[0]) * ratevalue / 3).ToString("F"));

                    for (int i = 0; i < propertyCount; i++)
                    {
                        int indexPro = UnityEngine.Random.Range(0, value.wing[g.indexImage].value.Count);

                        g.indexProperties.Add(indexPro);


                        float vl = float.Parse((value.wing[g.indexImage].value[indexPro].LimitValue[0] + Mathf.Abs(value.wing[g.indexImage].value[indexPro].LimitValue[1] - value.wing[g.indexImage].value[indexPro].LimitValue[0]) * UnityEngine.Random.Range(scalevl1, scalevl2) / 3).ToString("F"));
                        g.valueProperties.Add(vl);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Builds one display line for the property stored at position index. The label comes from the
    /// property number in indexProperties, the rolled figure from valueProperties at the same
    /// position, and the green bracket from that property's LimitValue pair in the weapon's own
    /// table entry. The color tags are Unity rich text. A property number with no case returns an
    /// empty string, and an index past the lists' end throws.
    /// </summary>
    public string ShowInfoWeaponProperties(GearBase g, int index)
    {
        switch (g.indexProperties[index])
        {
            // These case numbers match getValueGear's weapon switch: 0 flat damage to Damage, 1 to
            // PerDamage, 2 PerCrit, 3 DamageCrit, 4 Healing, and on through 10 Gold. Renumbering
            // one side alone makes the shown text and the applied bonus disagree.
            case 0:
                {
                    // Cases 0 and 4 print no percent sign, marking flat amounts; the other weapon
                    // properties are shown as percentages.
                    return "Damage: " + g.valueProperties[index] + "<color=green> (" + value.weapon[g.indexImage].value[0].LimitValue[0] + "-" + value.weapon[g.indexImage].value[0].LimitValue[1] +
                        ")  </color>";
                }

            case 1:
                {
                    return "Damage: " + g.valueProperties[index] + " %  <color=green > (" + value.weapon[g.indexImage].value[1].LimitValue[0] + "-" + value.weapon[g.indexImage].value[1].LimitValue[1] +
                        " %)</color>";
                }
            case 2:
                {
                    return "Crits Chance: " + g.valueProperties[index] + " %  <color=green> (" + value.weapon[g.indexImage].value[2].LimitValue[0] + "-" + value.weapon[g.indexImage].value[2].LimitValue[1]
                        + " %)  </color>";
                }
            case 3:
                {
                    return "Crits Damage: " + g.valueProperties[index] + " %  <color=green> (" + value.weapon[g.indexImage].value[3].LimitValue[0] + "-" + value.weapon[g.indexImage].value[3].LimitValue[1]
                        + " %)  </color>";

                }
            case 4:
                {
                    return "Life on hit: " + g.valueProperties[index] + "<color=green> (" +
                        value.weapon[g.indexImage].value[4].LimitValue[0] + "-" + value.weapon[g.indexImage].value[4].LimitValue[1] + ")</color>";
                }
            case 5:
                {
                    return "Skill Damage: " + g.valueProperties[index] + " %  <color=green> (" + value.weapon[g.indexImage].value[5].LimitValue[0] + "-" + value.weapon[g.indexImage].value[5].LimitValue[1] +
                        " %)  </color>";
                }
            case 6:
                {
                    return "Damage After Skill: " + g.valueProperties[index] + " %  <color=green> (" + value.weapon[g.indexImage].value[6].LimitValue[0] + "-" + value.weapon[g.indexImage].value[6].LimitValue[1] +
                        " %)  </color>";
                }
            case 7:
                {
                    // The stack limit is fixed text in the string, not read from the tables;
                    // getValueGear adds this value to DamageCombo.
                    return "Damage After Attack: " + g.valueProperties[index] + " %  <color=green> (" + value.weapon[g.indexImage].value[7].LimitValue[0] + "-" + value.weapon[g.indexImage].value[7].LimitValue[1] +
                        " %)  </color> (max: 15 stacks)";
                }
            case 8:
                {
                    return "CoolDown: " + g.valueProperties[index] + " %  <color=green> (" + value.weapon[g.indexImage].value[8].LimitValue[0] + "-" + value.weapon[g.indexImage].value[8].LimitValue[1] +
                        " %)  </color>";
                }
            case 9:
                {
                    return "Damage Boss: " + g.valueProperties[index] + " %  <color=green> (" + value.weapon[g.indexImage].value[9].LimitValue[0] + "-" + value.weapon[g.indexImage].value[9].LimitValue[1] +
                        " %)  </color>";
                }
            case 10:
                {
                    return "Increase Gold: " + g.valueProperties[index] + " %  <color=green> (" + value.weapon[g.indexImage].value[10].LimitValue[0] + "-" + value.weapon[g.indexImage].value[10].LimitValue[1] +
                        " % ) </color>";
                }
            default:
                {
                    // Reached for property numbers above 10, which a value list longer than eleven
                    // entries could produce.
                    return string.Empty;
                }
        }
    }
    /// <summary>
    /// Helmet numbering: 0 health percent, 1 flat health, 2 armor percent, 3 flat armor, 4 gold
    /// percent. getValueGear sends these to PerHealth, Heal, PerAmor, Amor and Gold.
    /// </summary>
    public string ShowInfoHelmetProperties(GearBase g, int index)
    {
        switch (g.indexProperties[index])
        {
            case 0:
                {
                    return "Health: " + g.valueProperties[index] + " %  <color=green> (" + value.helmet[g.indexImage].value[0].LimitValue[0] + "-" + value.helmet[g.indexImage].value[0].LimitValue[1] +
                        " % ) </color>";
                }

            case 1:
                {
                    // Same label as case 0 but without a percent sign; the flat and percent health
                    // properties differ only in that unit.
                    return "Health: " + g.valueProperties[index] + "<color=green> (" + value.helmet[g.indexImage].value[1].LimitValue[0] + "-" + value.helmet[g.indexImage].value[1].LimitValue[1] + ")</color>";
                }
            case 2:
                {
                    return "Armor: " + g.valueProperties[index] + " %  <color=green> (" + value.helmet[g.indexImage].value[2].LimitValue[0] + "-" + value.helmet[g.indexImage].value[2].LimitValue[1]
                        + " %)  </color>";
                }
            case 3:
                {
                    return "Armor: " + g.valueProperties[index] + " <color=green> (" + value.helmet[g.indexImage].value[3].LimitValue[0] + "-" + value.helmet[g.indexImage].value[3].LimitValue[1] + ")</color>";
                }
            case 4:
                {
                    return "Increase Gold: " + g.valueProperties[index] + " % <color=green> (" +
                        value.helmet[g.indexImage].value[4].LimitValue[0] + "-" + value.helmet[g.indexImage].value[4].LimitValue[1] + " %)</color>";
                }
            default:
                {
                    return string.Empty;
                }
        }
    }

    /// <summary>
    /// Same five labels and order as the helmet version, but reading value.body; body and helmet
    /// properties land in the same fields in getValueGear.
    /// </summary>
    public string ShowInfoBodyProperties(GearBase g, int index)
    {
        switch (g.indexProperties[index])
        {
            case 0:
                {
                    return "Health: " + g.valueProperties[index] + " %  <color=green> (" + value.body[g.indexImage].value[0].LimitValue[0] + "-" + value.body[g.indexImage].value[0].LimitValue[1] +
                        " %)  </color>";
                }

            case 1:
                {
                    return "Health: " + g.valueProperties[index] + "<color=green> (" + value.body[g.indexImage].value[1].LimitValue[0] + "-" + value.body[g.indexImage].value[1].LimitValue[1] + ")</color>";
                }
            case 2:
                {
                    return "Armor: " + g.valueProperties[index] + " %  <color=green> (" + value.body[g.indexImage].value[2].LimitValue[0] + "-" + value.body[g.indexImage].value[2].LimitValue[1]
                        + " %)  </color>";
                }
            case 3:
                {
                    return "Armor: " + g.valueProperties[index] + " <color=green> (" + value.body[g.indexImage].value[3].LimitValue[0] + "-" + value.body[g.indexImage].value[3].LimitValue[1] + ")  </color>";
                }
            case 4:
                {
                    return "Increase Gold: " + g.valueProperties[index] + " % <color=green> (" +
                        value.body[g.indexImage].value[4].LimitValue[0] + "-" + value.body[g.indexImage].value[4].LimitValue[1] + " %)</color>";
                }
            default:
                {
                    return string.Empty;
                }
        }
    }

    /// <summary>
    /// Ring and wing share one numbering of nine properties: crit chance, crit damage, gold, time
    /// in seconds, flat and percent health, flat and percent armor, and EXP.
    /// </summary>
    public string ShowInfoRingProperties(GearBase g, int index)
    {
        switch (g.indexProperties[index])
        {
            case 0:
                {
                    return "Crits Chance: " + g.valueProperties[index] + " %  <color=green> (" + value.ring[g.indexImage].value[0].LimitValue[0] + "-" + value.ring[g.indexImage].value[0].LimitValue[1]
                        + " %)  </color>";
                }

            case 1:
                {
                    return "Crits Damage: " + g.valueProperties[index] + " %  <color=green> (" + value.ring[g.indexImage].value[1].LimitValue[0] + "-" + value.ring[g.indexImage].value[1].LimitValue[1]
                        + " %)  </color>";
                }
            case 2:
                {
                    return "Increase Gold: " + g.valueProperties[index] + " % <color=green> (" + value.ring[g.indexImage].value[2].LimitValue[0] + "-" + value.ring[g.indexImage].value[2].LimitValue[1] + " %)</color>";
                }
            case 3:
                {
                    // Shown with an s unit; getValueGear truncates this value to a whole number
                    // before adding it to TimeBonus.
                    return "Increase Time: " + g.valueProperties[index] + "s <color=green> (" + value.ring[g.indexImage].value[3].LimitValue[0] + "-" + value.ring[g.indexImage].value[3].LimitValue[1] + "s)  </color>";
                }
            case 4:
                {
                    return "Health: " + g.valueProperties[index] + "<color=green> (" + value.ring[g.indexImage].value[4].LimitValue[0] + "-" + value.ring[g.indexImage].value[4].LimitValue[1] + ")  </color>";
                }
            case 5:
                {
                    return "Health: " + g.valueProperties[index] + " %  <color=green> (" + value.ring[g.indexImage].value[5].LimitValue[0] + "-" + value.ring[g.indexImage].value[5].LimitValue[1] + " %)</color>";
                }
            case 6:
                {
                    return "Armor: " + g.valueProperties[index] + "<color=green> (" + value.ring[g.indexImage].value[6].LimitValue[0] + "-" + value.ring[g.indexImage].value[6].LimitValue[1] + ")  </color>";
                }
                case 7:
                {
                    return "Armor: " + g.valueProperties[index] + " % <color=green> (" + value.ring[g.indexImage].value[7].LimitValue[0] + "-" + value.ring[g.indexImage].value[7].LimitValue[1] + " %)  </color>";
                }
                case 8:
                {
                    return "EXP: " + g.valueProperties[index] + "% <color=green> (" + value.ring[g.indexImage].value[8].LimitValue[0] + "-" + value.ring[g.indexImage].value[8].LimitValue[1] + "%)  </color>";
                }
            default:
                {
                    return string.Empty;
                }
        }
    }

    /// <summary>
    /// Same nine labels and order as the ring version but against value.wing, so both must stay
    /// aligned with getValueGear's ring and wing switches.
    /// </summary>
    public string ShowInfoWingProperties(GearBase g, int index)
    {
        switch (g.indexProperties[index])
        {
            case 0:
                {
                    return "Crits Chance: " + g.valueProperties[index] + " %  <color=green> (" + value.wing[g.indexImage].value[0].LimitValue[0] + "-" + value.wing[g.indexImage].value[0].LimitValue[1]
                        + " %)  </color>";
                }

            case 1:
                {
                    return "Crits Damage: " + g.valueProperties[index] + " %  <color=green> (" + value.wing[g.indexImage].value[1].LimitValue[0] + "-" + value.wing[g.indexImage].value[1].LimitValue[1]
                        + " %)  </color>";
                }
            case 2:
                {
                    return "Increase Gold: " + g.valueProperties[index] + " % <color=green> (" + value.wing[g.indexImage].value[2].LimitValue[0] + "-" +
                        value.wing[g.indexImage].value[2].LimitValue[1] + " %)</color>";
                }
            case 3:
                {
                    return "Increase Time: " + g.valueProperties[index] + "s <color=green> (" + value.wing[g.indexImage].value[3].LimitValue[0] + "-" +
                        value.wing[g.indexImage].value[3].LimitValue[1] + "s)  </color>";
                }
            case 4:
                {
                    return "Health: " + g.valueProperties[index] + "<color=green> (" + value.wing[g.indexImage].value[4].LimitValue[0] + "-" +
                        value.wing[g.indexImage].value[4].LimitValue[1] + ")  </color>";
                }
            case 5:
                {
                    return "Health: " + g.valueProperties[index] + " %  <color=green> (" + value.wing[g.indexImage].value[5].LimitValue[0] + "-" +
                        value.wing[g.indexImage].value[5].LimitValue[1] + " %)</color>";
                }
            case 6:
                {
                    return "Armor: " + g.valueProperties[index] + "<color=green> (" + value.wing[g.indexImage].value[6].LimitValue[0] + "-" +
                        value.wing[g.indexImage].value[6].LimitValue[1] + ")  </color>";
                }
            case 7:
                {
                    return "Armor: " + g.valueProperties[index] + " % <color=green> (" + value.wing[g.indexImage].value[7].LimitValue[0] + "-" +
                        value.wing[g.indexImage].value[7].LimitValue[1] + " %)  </color>";
                }
            case 8:
                {
                    return "EXP: " + g.valueProperties[index] + "% <color=green> (" + value.wing[g.indexImage].value[8].LimitValue[0] + "-" +
                        value.wing[g.indexImage].value[8].LimitValue[1] + "%)  </color>";
                }
            default:
                {
                    return string.Empty;
                }
        }
    }
    /// <summary>
    /// True when any owned weapon's image falls in group value, where groups are blocks of four
    /// images by integer division: images 0 to 3 form group 0, 4 to 7 group 1, and 8 to 11 group 2.
    /// The int parameter hides the value field, so only the parameter is compared. An empty list
    /// gives false.
    /// </summary>
    public bool CheckWeapon(int value)
    {
        for (int i = 0; i < AddGearControl.listweapon.listweapon.Count; i++)
        {
            if (AddGearControl.listweapon.listweapon[i].indexImage / 4 == value)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same four-image grouping over the helmet list; for example, image 6 matches value 1.
    /// </summary>
    public bool CheckHelmet(int value)
    {
        for (int i = 0; i < AddGearControl.listhelmet.listhelmet.Count; i++)
        {
            if (AddGearControl.listhelmet.listhelmet[i].indexImage / 4 == value)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks the body list, under the name CheckArmor, with the same four-image grouping.
    /// </summary>
    public bool CheckArmor(int value)
    {
        for (int i = 0; i < AddGearControl.listbody.listbody.Count; i++)
        {
            if (AddGearControl.listbody.listbody[i].indexImage / 4 == value)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds up the stats of up to five equipped pieces into a new ReturnValueGearChar. A null
    /// argument contributes nothing, so the Get*Char results can be passed in directly for empty
    /// slots. For each piece, the base value plus upgrade goes to one field, then each stored
    /// property adds to the field its number maps to.
    /// </summary>
    public ReturnValueGearChar getValueGear(GearBase gWeapon, GearBase gHelmet, GearBase gBody, GearBase gRing, GearBase gWing)
    {
        ReturnValueGearChar returnValueGear = new ReturnValueGearChar();

        if (gWeapon != null)
        {
            // The base value plus its upgrade counts toward a different stat for each slot: Damage
            // for weapon and wing, Heal for helmet, Amor for body, and DamageCrit for ring.
            returnValueGear.Damage += gWeapon.OriValue + gWeapon.valueUpgrade;
            // Loops over indexProperties and reads valueProperties at the same position, so
            // valueProperties must be at least as long.
            for (int i = 0; i < gWeapon.indexProperties.Count; i++)
            {
                // Unknown property numbers fall into default and are ignored. Duplicates add up:
                // two rolls of property 2 at 3.5 and 4.25 raise PerCrit by 7.75.
                switch (gWeapon.indexProperties[i])
                {
                    case 0:
                        {
                            returnValueGear.Damage += gWeapon.valueProperties[i];
                            break;
                        }
                    case 1:
                        {
                            returnValueGear.PerDamage += gWeapon.valueProperties[i];
                            break;
                        }
                    case 2:
                        {
                            returnValueGear.PerCrit += gWeapon.valueProperties[i];
                            break;
                        }
                    case 3:
                        {
                            returnValueGear.DamageCrit += gWeapon.valueProperties[i];
                            break;
                        }
                    case 4:
                        {
                            // Weapon property 4 feeds Healing, a field separate from the Heal
                            // total that helmet, body, ring and wing add to.
                            returnValueGear.Healing += gWeapon.valueProperties[i];
                            break;
                        }
                    case 5:
                        {
                            returnValueGear.DamageSkill += gWeapon.valueProperties[i];
                            break;
                        }
                    case 6:
                        {
                            returnValueGear.DamageAfterSkill += gWeapon.valueProperties[i];
                            break;
                        }
                    case 7:
                        {
                            // Property 7 is labelled Damage After Attack in the display text and
                            // accumulates into DamageCombo.
                            returnValueGear.DamageCombo += gWeapon.valueProperties[i];
                            break;
                        }
                    case 8:
                        {
                            returnValueGear.CoolDown += gWeapon.valueProperties[i];
                            break;
                        }
                    case 9:
                        {
                            returnValueGear.DamageBoss += gWeapon.valueProperties[i];
                            break;
                        }
                    case 10:
                        {
                            returnValueGear.Gold += gWeapon.valueProperties[i];
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        if (gHelmet != null)
        {
            returnValueGear.Heal += gHelmet.OriValue + gHelmet.valueUpgrade;
            for (int i = 0; i < gHelmet.indexProperties.Count; i++)
            {
                switch (gHelmet.indexProperties[i])
                {
                    case 0:
                        {
                            returnValueGear.PerHealth += gHelmet.valueProperties[i];
                            break;
                        }
                    case 1:
                        {
                            // Helmet property 1, shown as flat health, adds to Heal, the same
                            // field as the helmet's base value.
                            returnValueGear.Heal += gHelmet.valueProperties[i];
                            break;
                        }
                    case 2:
                        {
                            returnValueGear.PerAmor += gHelmet.valueProperties[i];
                            break;
                        }
                    case 3:
                        {
                            returnValueGear.Amor += gHelmet.valueProperties[i];
                            break;
                        }
                    case 4:
                        {
                            returnValueGear.Gold += gHelmet.valueProperties[i];
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            }
        }

        if (gBody != null)
        {

            // Body reads its properties with the helmet's numbering, and this switch mirrors the
            // helmet one case for case.
            returnValueGear.Amor += gBody.OriValue + gBody.valueUpgrade;
            for (int i = 0; i < gBody.indexProperties.Count; i++)
            {
                switch (gBody.indexProperties[i])
                {
                    case 0:
                        {
                            returnValueGear.PerHealth += gBody.valueProperties[i];
                            break;
                        }
                    case 1:
                        {
                            returnValueGear.Heal += gBody.valueProperties[i];
                            break;
                        }
                    case 2:
                        {
                            returnValueGear.PerAmor += gBody.valueProperties[i];
                            break;
                        }
                    case 3:
                        {
                            // Flat armor from body properties joins the body's base value in Amor,
                            // so both count toward one total.
                            returnValueGear.Amor += gBody.valueProperties[i];
                            break;
                        }
                    case 4:
                        {
                            returnValueGear.Gold += gBody.valueProperties[i];
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            }
        }


        if (gRing != null)
        {
            // Ring properties follow the nine-entry numbering shown by ShowInfoRingProperties.
            returnValueGear.DamageCrit += gRing.OriValue + gRing.valueUpgrade;
            for (int i = 0; i < gRing.indexProperties.Count; i++)
            {
                switch (gRing.indexProperties[i])
                {
                    case 0:
                        {
                            returnValueGear.PerCrit += gRing.valueProperties[i];
                            break;
                        }
                    case 1:
                        {
                            returnValueGear.DamageCrit += gRing.valueProperties[i];
                            break;
                        }
                    case 2:
                        {
                            returnValueGear.Gold += gRing.valueProperties[i];
                            break;
                        }
                    case 3:
                        {
                            // The cast truncates toward zero, so a rolled 2.75 adds 2 to TimeBonus
                            // and anything below 1 adds nothing.
                            returnValueGear.TimeBonus += (Int32)gRing.valueProperties[i];
                            break;
                        }
                    case 4:
                        {
                            returnValueGear.Heal += gRing.valueProperties[i];
                            break;
                        }
                    case 5:
                        {
                            returnValueGear.PerHealth += gRing.valueProperties[i];
                            break;
                        }
                    case 6:
                        {
                            returnValueGear.Amor += gRing.valueProperties[i];
                            break;
                        }
                    case 7:
                        {
                            returnValueGear.PerAmor += gRing.valueProperties[i];
                            break;
                        }

                    case 8:
                        {
                            returnValueGear.Exp += gRing.valueProperties[i];
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        if (gWing != null)
        {
            // Wing numbering matches the ring's, and the two switches send every case to the same
            // fields.
            returnValueGear.Damage += gWing.OriValue + gWing.valueUpgrade;
            for (int i = 0; i < gWing.indexProperties.Count; i++)
            {
                switch (gWing.indexProperties[i])
                {
                    case 0:
                        {
                            returnValueGear.PerCrit += gWing.valueProperties[i];
                            break;
                        }
                    case 1:
                        {
                            returnValueGear.DamageCrit += gWing.valueProperties[i];
                            break;
                        }
                    case 2:
                        {
                            returnValueGear.Gold += gWing.valueProperties[i];
                            break;
                        }
                    case 3:
                        {
                            // Truncated the same way as the ring's time bonus, so 1.9 adds 1.
                            returnValueGear.TimeBonus += (Int32)gWing.valueProperties[i];
                            break;
                        }
                    case 4:
                        {
                            returnValueGear.Heal += gWing.valueProperties[i];
                            break;
                        }
                    case 5:
                        {
                            returnValueGear.PerHealth += gWing.valueProperties[i];
                            break;
                        }
                    case 6:
                        {
                            returnValueGear.Amor += gWing.valueProperties[i];
                            break;
                        }
                    case 7:
                        {
                            returnValueGear.PerAmor += gWing.valueProperties[i];
                            break;
                        }

                    case 8:
                        {
                            returnValueGear.Exp += gWing.valueProperties[i];
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

        }
        // A new object is allocated on every call and holds these totals, so they must be
        // recomputed after equipment changes.
        return returnValueGear;
    }
}
