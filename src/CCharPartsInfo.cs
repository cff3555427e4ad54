using System.Collections.Generic;

public class CCharPartsInfo {
	// EPartsType
	public static readonly int[] back = new int[] {12};
	public static readonly int[] boots = new int[] {8};
	public static readonly int[] bootslong = new int[] {8};
	public static readonly int[] bracelet = new int[] {16};
	public static readonly int[] earring = new int[] {18};
	public static readonly int[] faceacc = new int[] {13};
	public static readonly int[] gloves = new int[] {7};
	public static readonly int[] hair = new int[] {4};
	public static readonly int[] hat = new int[] {10};
	public static readonly int[] hbaghand = new int[] {11};
	public static readonly int[] hbaglong = new int[] {11};
	public static readonly int[] jacket = new int[] {9};
	public static readonly int[] jackethat = new int[] {9};
	public static readonly int[] jacketlong = new int[] {9};
	public static readonly int[] maska = new int[] {13};
	public static readonly int[] maskb = new int[] {13};
	public static readonly int[] maskc = new int[] {13};
	/// <summary>
	/// maskd also takes the hair slot {4}, so it excludes any hair item and fills the essential
	/// hair slot.
	/// </summary>
	public static readonly int[] maskd = new int[] {4, 13 };
	public static readonly int[] necklace = new int[] {15};
	public static readonly int[] onepiece = new int[] {5,6};
	public static readonly int[] onepieceall = new int[] {9,5,6,8};
	public static readonly int[] onepieceswim = new int[] {5,6};
	public static readonly int[] onepiecewide = new int[] {5,6};
	public static readonly int[] pants = new int[] {6};
	public static readonly int[] pantshot = new int[] {6};
	public static readonly int[] pantsknee = new int[] {6};
	public static readonly int[] pantswim = new int[] {6};
	public static readonly int[] ring = new int[] {17};
	public static readonly int[] shirt = new int[] {5};
	public static readonly int[] shirtswim = new int[] {5};
	public static readonly int[] shoes = new int[] {8};
	public static readonly int[] skirt = new int[] {6};
	public static readonly int[] skirtwide = new int[] {6};
	
	public static readonly int[] face = new int[] {0};
	public static readonly int[] haircolor = new int[] {1};
	public static readonly int[] upun = new int[] {2};
	public static readonly int[] loun = new int[] {3};

	/// <summary>
	/// This list is indexed by an item's (int)eType, so its order must match that enum exactly.
	/// Inserting or reordering an entry shifts every item's slots.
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
	/// A random character is complete only when all these slots are filled. Each must be reachable
	/// by items of both genders, or the random draw runs into its 100-try limit.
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
