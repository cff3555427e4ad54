/*
 * Maps each item type to the equipment slots it fills, and lists the parts a finished character
 * must have. CharacterManager indexes CHARITEM_MULTIPARTS with an item's type cast to int and
 * marks each listed ECharItemParts slot as taken. It keeps picking random items until every value
 * in ESSENTIAL_PARTS has been marked.
 */
using System.Collections.Generic;

public class CCharPartsInfo {
	// EPartsType
	public static readonly int[] back = new int[] {(int)ECharItemParts.BACK};
	/// <summary>
	/// Each array lists the slots that one item of that type occupies. An item is rejected when any
	/// of those slots is already taken, so a multi-slot item blocks every single-slot item in its
	/// slots.
	/// </summary>
	public static readonly int[] boots = new int[] {(int)ECharItemParts.SHOES};
	public static readonly int[] bootslong = new int[] {(int)ECharItemParts.SHOES};
	public static readonly int[] bracelet = new int[] {(int)ECharItemParts.BRACELET};
	public static readonly int[] earring = new int[] {(int)ECharItemParts.EARRING};
	public static readonly int[] faceacc = new int[] {(int)ECharItemParts.FACEACC};
	public static readonly int[] gloves = new int[] {(int)ECharItemParts.GLOVES};
	public static readonly int[] hair = new int[] {(int)ECharItemParts.HAIR};
	public static readonly int[] hat = new int[] {(int)ECharItemParts.HAT};
	public static readonly int[] hbaghand = new int[] {(int)ECharItemParts.HANDITEM};
	public static readonly int[] hbaglong = new int[] {(int)ECharItemParts.HANDITEM};
	public static readonly int[] jacket = new int[] {(int)ECharItemParts.OUTER};
	public static readonly int[] jackethat = new int[] {(int)ECharItemParts.OUTER};
	public static readonly int[] jacketlong = new int[] {(int)ECharItemParts.OUTER};
	public static readonly int[] maska = new int[] {(int)ECharItemParts.FACEACC};
	public static readonly int[] maskb = new int[] {(int)ECharItemParts.FACEACC};
	public static readonly int[] maskc = new int[] {(int)ECharItemParts.FACEACC};
	/// <summary>
	/// maskd fills both HAIR and FACEACC, so it cannot be combined with a hair item or with another
	/// face accessory.
	/// </summary>
	public static readonly int[] maskd = new int[] {(int)ECharItemParts.HAIR, (int)ECharItemParts.FACEACC };
	public static readonly int[] necklace = new int[] {(int)ECharItemParts.NECKLACE};
	public static readonly int[] onepiece = new int[] {(int)ECharItemParts.UPPER,(int)ECharItemParts.LOWER};
	/// <summary>
	/// onepieceall takes four slots at once, so once it is picked no outer, upper, lower or shoe
	/// item can be added.
	/// </summary>
	public static readonly int[] onepieceall = new int[] {(int)ECharItemParts.OUTER,(int)ECharItemParts.UPPER,(int)ECharItemParts.LOWER,(int)ECharItemParts.SHOES};
	public static readonly int[] onepieceswim = new int[] {(int)ECharItemParts.UPPER,(int)ECharItemParts.LOWER};
	public static readonly int[] onepiecewide = new int[] {(int)ECharItemParts.UPPER,(int)ECharItemParts.LOWER};
	public static readonly int[] pants = new int[] {(int)ECharItemParts.LOWER};
	public static readonly int[] pantshot = new int[] {(int)ECharItemParts.LOWER};
	public static readonly int[] pantsknee = new int[] {(int)ECharItemParts.LOWER};
	public static readonly int[] pantswim = new int[] {(int)ECharItemParts.LOWER};
	public static readonly int[] ring = new int[] {(int)ECharItemParts.RING};
	public static readonly int[] shirt = new int[] {(int)ECharItemParts.UPPER};
	public static readonly int[] shirtswim = new int[] {(int)ECharItemParts.UPPER};
	public static readonly int[] shoes = new int[] {(int)ECharItemParts.SHOES};
	public static readonly int[] skirt = new int[] {(int)ECharItemParts.LOWER};
	public static readonly int[] skirtwide = new int[] {(int)ECharItemParts.LOWER};
	
	public static readonly int[] face = new int[] {(int)ECharItemParts.FACE};
	public static readonly int[] haircolor = new int[] {(int)ECharItemParts.HAIRCOLOR};
	public static readonly int[] upun = new int[] {(int)ECharItemParts.UPUN};
	public static readonly int[] loun = new int[] {(int)ECharItemParts.LOUN};

	/// <summary>
	/// Position in this list is the lookup key, read as CHARITEM_MULTIPARTS[(int)eType]. Inserting,
	/// removing or reordering an entry shifts every later item type onto the wrong slots.
	/// </summary>
	public static readonly List<int[]> CHARITEM_MULTIPARTS = new List<int[]>()
	{
		back,
		boots,
		bootslong,
		bracelet,
		earring,
		faceacc,
		gloves,
		hair,
		hat,
		hbaghand,
		hbaglong,
		jacket,
		jackethat,
		jacketlong,
		maska,
		maskb,
		maskc,
		maskd,
		necklace,
		onepiece,
		onepieceall,
		onepieceswim,
		onepiecewide,
		pants,
		pantshot,
		pantsknee,
		pantswim,
		ring,
		shirt,
		shirtswim,
		shoes,
		skirt,
		skirtwide,
		
		face,
		haircolor,
		upun,
		loun
	};
	
	/// <summary>
	/// These values become dictionary keys through Add, so they must be distinct. The check
	/// compares them as plain ints with the slot numbers from CHARITEM_MULTIPARTS. A part counts as
	/// covered only when its EPartsType number equals one of those slot numbers.
	/// </summary>
	public static readonly int[] ESSENTIAL_PARTS = new int[] { 
			(int)EPartsType.head_face_face,
			(int)EPartsType.head_face_hairColor,
			(int)EPartsType.head_face_mouth_upper,
			(int)EPartsType.head_face_mouth_lower,
			(int)EPartsType.head_hair_main,
			(int)EPartsType.body_foundation_top,
			(int)EPartsType.body_foundation_Bottom,
			(int)EPartsType.arm_gloves_single,
			(int)EPartsType.foot_shoes_single
	 };

}
