/*
 * Keeps one character's owned items and its link to the character component, builds the static
 * item and product lookups from CSV text, and turns inventory items into semicolon-separated
 * record strings and back. CCharTables.Init_Tables must run first, because id-based CMyCharItem
 * construction and the add methods look products up in its dictionaries. Equip, try-on and
 * take-off calls on CEachCharacter change CMyCharItem flags and call comp to change the shown
 * parts. CMyCharItem setters set DataStatus to DIRTY on change, and ToString_listInvenCMyCharItem
 * emits the DIRTY items as UPDATE records. Try_Parts records displaced items for the later buy or
 * revert call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

#region class CEachCharacter
/// <summary>
/// Per-character state: the inventory, pose values and scene objects. comp must be set before any
/// part-changing call, since those calls use it.
/// </summary>
public class CEachCharacter
{
	#region public instance variable.
	public ECharGender eGender;
	public string strId = string.Empty;
	/// <summary>
	/// Every owned item, equipped or not; whether an item is worn is held by its Equiped flag, not
	/// by its position in the list.
	/// </summary>
	public List<CMyCharItem> listInvenCMyCharItem = new List<CMyCharItem>();
	/// <summary>
	/// Equipped items that a pending try-on has visually replaced. Try_Parts fills it,
	/// Add_TriedParts_fromDBString_toInven unequips its entries, and
	/// RevertParts_and_RemoveTriedParts shows them again.
	/// </summary>
	public List<CMyCharItem> listDeletedCMyCharItem = new List<CMyCharItem>();
	public Vector3 v3Position = Vector3.zero;
	public Quaternion qRotation = Quaternion.Euler(0, 180, 0);
	public float fShoesOffset = 0.0f;		// LoungeView모드에서 캐릭터가 Shoes를 스폰시킬때 Offset를 이용함.
	/// <summary>
	/// Product being tried on, set by Try_Parts; Add_TriedParts_fromDBString_toInven builds the
	/// bought item from it.
	/// </summary>
	public CProductTable triedParts;

	#region User gameObject & Component Reference.
	public GameObject go;
	public EachCharacter comp;
	public GameObject goCoupleAction;
	public GameObject goEmoticonBase;
	#endregion
	#endregion

	#region public Function.
	/// <summary>
	/// nItem번째 아이템을 인벤에서 삭제시킴. ( UPDATE는 DB쿼리를 통하여 업데이트를 하여야함. ) 
	/// </summary>
	/// <param name="nItem"></param>
	/// <returns></returns>
	public	bool	DeleteInvenItem( int nItem )
	{
		// nItem must be a valid index, or the List indexer throws; an equipped item is kept and
		// gives false, so it has to be taken off before it can be deleted.
		if ( listInvenCMyCharItem[nItem] == null ) return false;

		if (listInvenCMyCharItem[nItem].Equiped == false)
		{
			listInvenCMyCharItem.RemoveAt( nItem );
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the first equipped item whose product has the given function type and is still
	/// usable, or null. A counted product (nCount &gt; 0) needs MyCount &gt; 0, and a used-up one
	/// is skipped so a later item can match; any other product needs MyDuration &gt; 0, which holds
	/// while the computed remaining days are 0 or more.
	/// </summary>
	public CMyCharItem Get_MyCharItemFunction(EProductFunctionType p_eFunctionType)
	{
		foreach ( CMyCharItem myItem in listInvenCMyCharItem )
		{
			if ( myItem.Equiped == false ) continue;
			
			if ( myItem.product.eFunctionType == p_eFunctionType )
			{
				if ( myItem.product.nCount > 0 )
				{
					if ( myItem.MyCount > 0 )
						return myItem;
					else
						continue;
				}
				else if ( myItem.MyDuration > 0 )
				{
					return myItem;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Builds one UPDATE record per DIRTY item, or per item when p_bForceAll is true, each ending
	/// in ';'. An empty inventory or no dirty item gives an empty string, and DataStatus is left
	/// unchanged.
	/// </summary>
	public	string	ToString_listInvenCMyCharItem( bool p_bForceAll = false)
	{
		string str = string.Empty;
		
		foreach ( CMyCharItem myCharItem in listInvenCMyCharItem )
		{
			if ( myCharItem.DataStatus == EDataStatus.DIRTY || p_bForceAll )
			{
				string strPurchasedType = string.Empty;
				int nPurchasedCost		= 0;
				// Cash price wins over point price: nPriceCash 0 with nPricePoint 500 writes
				// STAR_POINT,500, and a product with both prices 0 writes EVENT,0.
				if ( myCharItem.product.nPriceCash > 0 )
				{
					strPurchasedType	= "MUSIC_COIN";
					nPurchasedCost		= myCharItem.product.nPriceCash;
				}
				else if ( myCharItem.product.nPricePoint > 0 )
				{
					strPurchasedType	= "STAR_POINT";
					nPurchasedCost		= myCharItem.product.nPricePoint;
				}
				else
				{
					strPurchasedType	= "EVENT";
				}

				// Field order: UPDATE, UUItemID, product id, publishing id, count, open date,
				// Equiped as True or False, ProductStatus name, purchase type, cost, Passthrough.
				// An item never opened writes the default date 0001-01-01 00:00:00.
				str += "UPDATE," +
						myCharItem.UUItemID.ToString() + "," +
						myCharItem.product.nProductId.ToString() + "," +
						myCharItem.product.nPublishingId.ToString() + "," +
						myCharItem.MyCount.ToString() + "," +
						myCharItem.OpenDate.ToString( "yyyy-MM-dd HH:mm:ss" ) + "," +
						myCharItem.Equiped.ToString() + "," +
						myCharItem.ProductStatus.ToString() + "," +
						strPurchasedType + "," +
						nPurchasedCost.ToString() + "," +
						myCharItem.Passthrough.ToString() + ";";

			}

		}

		return str;
	}
	/// <summary>
	/// Parses records separated by ';', each with comma fields in this order: UUItemID, product id,
	/// publishing id, count, open date, equipped flag, purchase date, purchase type, purchase cost,
	/// creation date, Passthrough. Each record becomes a new item appended to the inventory; no
	/// existing UUItemID is checked.
	/// </summary>
	public	void	Add_DBString_listInvenCMyCharItem( string p_DBString )
	{
		string[] strArr = p_DBString.Split( new char[] {';'} );

		foreach ( string str in strArr )
		{
			// The first empty record ends the parse; this covers the empty piece after a trailing
			// ';', and records after an empty one in the middle are not read.
			if ( string.IsNullOrEmpty( str ) == true )
				break;


			#region variables 
			// nCurn walks the fields in order, so a record with fewer than eleven fields throws
			// IndexOutOfRangeException at the first missing one. Empty numeric or date fields keep
			// 0 or default(DateTime).
			int nCurn = 0;

			string[] strArr2 = str.Split( new char[] {','} );

			int nUUItemID = 0;
			if ( string.IsNullOrEmpty(strArr2[nCurn]) == false )
			{
				nUUItemID = System.Convert.ToInt32(strArr2[nCurn]);
			}
			nCurn++;

			int nProductID = 0;
			if ( string.IsNullOrEmpty(strArr2[nCurn]) == false )
			{
				nProductID = System.Convert.ToInt32(strArr2[nCurn]);
			}
			nCurn++;


			int nPublishingID = 0;
			if ( string.IsNullOrEmpty(strArr2[nCurn]) == false )
			{
				nPublishingID = System.Convert.ToInt32(strArr2[nCurn]);
			}
			nCurn++;

			int nMyCount = 0;
			if ( string.IsNullOrEmpty(strArr2[nCurn]) == false )
			{
				nMyCount = System.Convert.ToInt32(strArr2[nCurn]);
			}
			nCurn++;

			DateTime dtOpenDate = new DateTime();
			if ( string.IsNullOrEmpty(strArr2[nCurn]) == false )
			{
				// DateTime.Parse reads the text using the current culture.
				dtOpenDate = System.DateTime.Parse(strArr2[nCurn]);
			}
			nCurn++;

			bool bEquiped = false;
			if ( string.IsNullOrEmpty(strArr2[nCurn]) == false )
			{
				// Only the exact texts True and False, as bool.ToString writes them, are read;
				// anything else, such as lower-case true, leaves bEquiped false.
				if ( strArr2[nCurn] == "True" || strArr2[nCurn] == "False" )
				{
					bEquiped = System.Convert.ToBoolean( strArr2[nCurn] );
				}
			}
			nCurn++;

			DateTime dtPurchasedDate = new DateTime();
			if ( string.IsNullOrEmpty(strArr2[nCurn]) == false )
			{
				dtPurchasedDate = System.DateTime.Parse(strArr2[nCurn]);
			}
			nCurn++;

			string strPurchasedType = strArr2[nCurn++];

			int nPurchasedCost = 0;
			if ( string.IsNullOrEmpty(strArr2[nCurn]) == false )
			{
				nPurchasedCost = System.Convert.ToInt32(strArr2[nCurn]);
			}
			nCurn++;

			DateTime dtCreationDate = new DateTime();
			if ( string.IsNullOrEmpty(strArr2[nCurn]) == false )
			{
				dtCreationDate = System.DateTime.Parse(strArr2[nCurn]);
			}
			nCurn++;

			string strPassthrough = strArr2[nCurn];

			#endregion

			#region check variables.
			bool bForceToSave = false;

			CMyCharItem myCharItem = new CMyCharItem( nProductID );
			// Loading is raised before the setters so MyCount applies the used-up rule without
			// marking DIRTY.
			myCharItem.Loading = true;

			myCharItem.UUItemID			= nUUItemID;
			// Equiped is set before MyCount and OpenDate because those setters can turn it off
			// again: a counted product loaded with count 0, or a dated product whose end is at
			// least a full day past, becomes unequipped and OUTDATE.
			myCharItem.Equiped			= bEquiped;
			myCharItem.MyCount			= nMyCount;
			myCharItem.OpenDate			= dtOpenDate;

			// Example: a record marked True for a 7-day dated product opened ten days ago gives
			// about -3 remaining days, the OpenDate setter clears Equiped, and this branch shows
			// the message and keeps the item DIRTY so the next UPDATE stores it as unequipped.
			if ( myCharItem.Equiped == false && bEquiped == true )	// 장착하고 있는 의상이 삭제되었을 때
			{
				PopupManager.SystemMessage( "아이템 사용이 만료되었습니다. Shop에서 재구매 가능합니다.", 5.0f);

				bForceToSave = true;
			}
			myCharItem.BuyDate = dtPurchasedDate;
			myCharItem.Passthrough = strPassthrough;

			// DataStatus is assigned last because the Equiped and OpenDate setters mark DIRTY on
			// any change; without this step every loaded item would be written back in the next
			// UPDATE batch.
			if ( bForceToSave == false )
				myCharItem.DataStatus = EDataStatus.CLEAN;
			else
				myCharItem.DataStatus = EDataStatus.DIRTY;

			myCharItem.Loading = false;
			#endregion

			listInvenCMyCharItem.Add( myCharItem );
		}
	}

	/// <summary>
	/// Equips an inventory item, which must be in listInvenCMyCharItem by reference and not already
	/// equipped. The item's info goes to comp.Change_Parts, and each equipped item whose info is in
	/// the returned list is unequipped, which marks it DIRTY.
	/// </summary>
	public void Change_Parts(CMyCharItem p_classMyCharItem)
	{
		if ( p_classMyCharItem == null )
		{
			Debug.LogWarning("NULL ERROR");
			return;
		}

		bool bExist = false;
		foreach ( CMyCharItem myCharItem in listInvenCMyCharItem )
		{
			if ( System.Object.ReferenceEquals(myCharItem, p_classMyCharItem ) == true )
			{
				bExist = true;
				break;
			}
		}
		if ( bExist == false )
		{
			Debug.LogWarning("No Exist!");
			return;
		}

		bExist = false;
		foreach ( CMyCharItem myCharItem in listInvenCMyCharItem )
		{
			// CMyCharItem does not override Equals, so this compares references and finds
			// p_classMyCharItem itself; the method stops when that item is already equipped.
			if ( myCharItem.Equals( p_classMyCharItem ) == true )
			{
				if ( myCharItem.Equiped == false ) continue;
				bExist = true;
				break;
			}
		}
		if ( bExist == true )
		{
			Debug.LogWarning("Already Same item is exist!");
			return;
		}

		List<CInfoTableCharItem> listInfoTableCharItem = comp.Change_Parts( p_classMyCharItem.product.info );
		List<CMyCharItem> listDeletedMyCharItem = new List<CMyCharItem>();
		foreach ( CInfoTableCharItem infoTableCharItem in listInfoTableCharItem )
		{
			foreach ( CMyCharItem myCharItem in listInvenCMyCharItem )
			{
				if ( myCharItem.product.info == infoTableCharItem && myCharItem.Equiped == true )
				{
					myCharItem.Equiped = false;
					listDeletedMyCharItem.Add(myCharItem);
				}
			}
		}

		// default(DateTime) means the item was never opened, so the first equip starts its
		// duration; a later re-equip keeps the first open date and the days counted from it.
		if ( p_classMyCharItem.OpenDate == default(DateTime) )
		{
			p_classMyCharItem.OpenDate = DateTime.Now;
		}

		// This item was not equipped, so the unequip loop above left it alone; setting the flag
		// now marks it DIRTY.
		p_classMyCharItem.Equiped = true;

		comp.Play_SpecialAni(19.ToString(), CCharINI.fFadeLength, true, true);
	}

	/// <summary>
	/// Adds a bought item from text shaped UUItemID,ProductID,PassthroughKey, for example
	/// 12,3005,abc. It returns false when the text does not split into exactly three fields or the
	/// product id is not in dicCProductTableCharItem; a non-numeric id makes Convert.ToInt32 throw
	/// instead. The item starts unequipped with no OpenDate, so its duration starts when
	/// Change_Parts first equips it.
	/// </summary>
	public	bool	Add_Product_fromDBString_toInven( string p_str_UUItemID_ProductID_PassthroughKey  )
	{
		bool bReturn = true;
		int nUUItemID = 0;
		int nProductID = 0;
		string str_PassthroughKey = string.Empty;
		string[] strArr = p_str_UUItemID_ProductID_PassthroughKey.Split(new char[] {','});
		if ( strArr.Length != 3 )
		{
			bReturn = false;
		}
		else
		{
			nUUItemID = System.Convert.ToInt32(strArr[0]);
			nProductID = System.Convert.ToInt32(strArr[1]);
			str_PassthroughKey = strArr[2];
		}
		if ( CCharTables.dicCProductTableCharItem.ContainsKey( nProductID ) == false )
			bReturn = false;
		if ( bReturn == false )
		{
			return false;
		}

		CMyCharItem myCharItem = new CMyCharItem( nProductID );
		myCharItem.BuyDate = DateTime.Now;
		myCharItem.Equiped = false;
		myCharItem.UUItemID = nUUItemID;
		myCharItem.Passthrough = str_PassthroughKey;

		listInvenCMyCharItem.Add( myCharItem );

		return true;
	}

	/// <summary>
	/// Shows a product on the character without owning it: triedParts is stored and its info goes
	/// to comp.Change_Parts, while no inventory Equiped flag changes. Equipped items whose info is
	/// in the returned list are remembered so that buying can unequip them and reverting can show
	/// them again.
	/// </summary>
	public void Try_Parts(CProductTable p_CProductTableCharItem)
	{
		if ( p_CProductTableCharItem == null )
		{
			Debug.LogWarning("NULL ERROR");
			return;
		}

		triedParts = p_CProductTableCharItem;
		List<CInfoTableCharItem> listResult = comp.Change_Parts( p_CProductTableCharItem.info );

		// Items an earlier try-on displaced stay listed while they are equipped and still not shown,
		// as when this try-on replaces that one in the same slot; the latest displaced items are added.
		listDeletedCMyCharItem.RemoveAll( p_item => p_item.Equiped == false || comp.ListCCharItem.Exists( p_part => p_part != null && p_part.info == p_item.product.info ) );
		foreach ( CInfoTableCharItem infoTableCharItem in listResult )
		{
			foreach ( CMyCharItem myCharItem in listInvenCMyCharItem )
			{
				// The Contains test keeps an item listed once when several try-ons displace it.
				if ( myCharItem.product.info == infoTableCharItem && myCharItem.Equiped == true && listDeletedCMyCharItem.Contains( myCharItem ) == false )
				{
					listDeletedCMyCharItem.Add(myCharItem);
				}
			}
		}
	}

	/// <summary>
	/// Completes a try-on after purchase from text shaped UUItemID,ProductID,PassthroughKey; empty
	/// id fields stay 0. Try_Parts must have run first, because the new item's product is
	/// triedParts and the product id is only checked against dicCProductTableCharItem. A wrong
	/// field count or unknown id reverts the try-on and returns false.
	/// </summary>
	public bool Add_TriedParts_fromDBString_toInven(string p_str_UUItemID_ProductID_PassthroughKey)
	{
		bool bReturn = true;
		int nUUItemID = 0;
		int nProductID = 0;
		string str_PassthroughKey = string.Empty;
		string[] strArr = p_str_UUItemID_ProductID_PassthroughKey.Split(new char[] {','});
		if ( strArr.Length != 3 )
		{
			bReturn = false;
		}
		else
		{
			if ( string.IsNullOrEmpty(strArr[0]) == false )
				nUUItemID = System.Convert.ToInt32(strArr[0]);

			if ( string.IsNullOrEmpty(strArr[1]) == false )
				nProductID = System.Convert.ToInt32(strArr[1]);

			str_PassthroughKey = strArr[2];
		}
		if ( CCharTables.dicCProductTableCharItem.ContainsKey( nProductID ) == false )
			bReturn = false;
		if ( bReturn == false )
		{
			RevertParts_and_RemoveTriedParts();

			return false;
		}

		CMyCharItem myCharItem = new CMyCharItem( triedParts );
		myCharItem.BuyDate = DateTime.Now;
		myCharItem.Equiped = true;
		myCharItem.UUItemID = nUUItemID;
		myCharItem.Passthrough = str_PassthroughKey;


		List<CMyCharItem> listDeletedMyCharItem = new List<CMyCharItem>();
		// Each displaced item is unequipped, which marks it DIRTY for the next UPDATE batch; the
		// entries stay in the list, and the next Try_Parts drops them because they are no longer
		// equipped.
		foreach ( CMyCharItem deleteItem in listDeletedCMyCharItem )
		{
			deleteItem.Equiped = false;
			foreach ( CMyCharItem myItem in listInvenCMyCharItem )
			{
				if ( myItem.Equals( deleteItem ) == true && myItem.Equiped == true )
				{
					listDeletedMyCharItem.Add(myItem);
				}
			}
		}

		// Starts the duration at purchase; since the date is no longer default, a later
		// Change_Parts keeps it.
		myCharItem.OpenDate = DateTime.Now;
		listInvenCMyCharItem.Add( myCharItem );

		comp.Play_SpecialAni(19.ToString(), CCharINI.fFadeLength, true, true);

		return true;
	}

	/// <summary>
	/// Undoes a try-on on the character only: every part slot that CHARITEM_MULTIPARTS lists for
	/// the tried item's type is cleared, then each displaced item's info goes back to
	/// comp.Change_Parts. Inventory flags are not touched, and nothing happens while triedParts is
	/// null.
	/// </summary>
	public void RevertParts_and_RemoveTriedParts()
	{
		if (triedParts == null) return;

		// The tried product's nInfoId must be a key of dicCInfoTableCharItem, or the indexer
		// throws KeyNotFoundException.
		int[] partsInfoArr = CCharPartsInfo.CHARITEM_MULTIPARTS[ (int)CCharTables.dicCInfoTableCharItem[ triedParts.nInfoId ].eType ];
		for(int i = 0; i < partsInfoArr.Length; ++i)
		{
			comp.Delete_Parts( (ECharItemParts)partsInfoArr[i] );
		}

		foreach ( CMyCharItem deleteItem in listDeletedCMyCharItem )
		{
			CInfoTableCharItem infoTableCharItem = CCharTables.dicCInfoTableCharItem[ deleteItem.product.nInfoId ];

			comp.Change_Parts( infoTableCharItem );

		}
	}

	/// <summary>
	/// Unequips an inventory item found by reference, which marks it DIRTY, and passes to
	/// comp.Delete_Parts only the first part slot that CHARITEM_MULTIPARTS lists for the item's
	/// type.
	/// </summary>
	public void TakeOff_Parts(CMyCharItem p_classMyCharItem)
	{
		if ( p_classMyCharItem == null )
		{
			Debug.LogWarning("NULL ERROR");
			return;
		}

		bool bExist = false;
		foreach ( CMyCharItem myCharItem in listInvenCMyCharItem )
		{
			if ( System.Object.ReferenceEquals(myCharItem, p_classMyCharItem ) == true )
			{
				bExist = true;
				break;
			}
		}
		if ( bExist == false )
		{
			Debug.LogWarning("No Exist!");
			return;
		}

		p_classMyCharItem.Equiped = false;

		int[] aPartIndex = CCharPartsInfo.CHARITEM_MULTIPARTS[ (int)p_classMyCharItem.product.info.eType ];
		comp.Delete_Parts((ECharItemParts)aPartIndex[0]);
	}
	#endregion
}
#endregion





#region	class CMyCharItem
/// <summary>
/// Owned state of one item: its product row, count, purchase and open dates, computed remaining
/// days, equipped flag, and DataStatus, the change mark that ToString_listInvenCMyCharItem reads to
/// choose items for UPDATE records.
/// </summary>
public class CMyCharItem
{
	#region public instance variable.
	public	CProductTable product;
	
	/// <summary>
	/// While true, the MyCount setter applies the used-up rule and does not mark DIRTY; the record
	/// loader raises it while filling an item's fields.
	/// </summary>
	private	bool _bLoading;

	private	int				_nMyCount = 0;
	private	DateTime		_dtBuyDate;
	private	DateTime		_dtOpenDate;
	/// <summary>
	/// Whole days left, computed only when OpenDate changes, so it does not move with the clock
	/// afterwards.
	/// </summary>
	private	int				_nMyDuration = 0;
	private	EProductStatus	_eProductStatus;

	private	int				_nUUItemID = -1;

	private	string			_strPassthrough = string.Empty;

	/// <summary>
	/// A new item starts DIRTY and is written by the next UPDATE batch; the loader sets CLEAN after
	/// filling the fields.
	/// </summary>
	private	EDataStatus		_eDataStatus = EDataStatus.DIRTY;
	private	bool			_bEquiped;


	#endregion


	#region property variable
	public	int	UUItemID
	{
		get { return _nUUItemID; }
		set { if ( _nUUItemID != value ) _nUUItemID = value; }
	}

	public	string	Passthrough
	{
		get { return _strPassthrough; }
		set { _strPassthrough = value; }
	}

	public	bool	Equiped
	{
		get { return _bEquiped; }
		set
		{
			// Only a real change marks DIRTY, so assigning the current value leaves a CLEAN item
			// clean.
			if ( _bEquiped != value )
			{
				_bEquiped = value;
				DataStatus = EDataStatus.DIRTY;
			}
		}
	}

	public	bool	Loading
	{
		get { return _bLoading; }
		set { _bLoading = value; }
	}
	#endregion

	#region public constructure.
	/// <summary>
	/// Looks the id up in dicCProductTableCharItem; an unknown id, or a product that is not a
	/// CharItem, leaves product null and DataStatus ERROR.
	/// </summary>
	public CMyCharItem(int p_nProductId)
	{
		CProductTable info = null;
		if ( CCharTables.dicCProductTableCharItem.ContainsKey( p_nProductId ) == true )
		{
			info = CCharTables.dicCProductTableCharItem[ p_nProductId ];
		}

		bool bSuccess = CMyCharItemInit( info );
		if ( bSuccess == false )
		{
			product = null;
			DataStatus = EDataStatus.ERROR;
		}
	}

	public CMyCharItem(CProductTable p_product)
	{
		bool bSuccess = CMyCharItemInit( p_product );
		if ( bSuccess == false )
		{
			product = null;
			DataStatus = EDataStatus.ERROR;
		}
	}
	
	/// <summary>
	/// Accepts only CharItem products and returns false otherwise, null included. A counted product
	/// (nCount &gt; 0) starts with MyCount equal to nCount; a dated one starts at 0 and gets its
	/// days from OpenDate. A function-type product with neither limit only logs a warning and is
	/// still accepted.
	/// </summary>
	public	bool	CMyCharItemInit(CProductTable p_product)
	{
		if ( p_product != null )
		{
			if ( p_product.eType == EProductType.CharItem )
			{
				product = p_product;

				if ( product.eFunctionType != EProductFunctionType.NONE )
				{
					if ( product.nCount > 0 ) // counted
					{
						_nMyCount = product.nCount;
					}
					else if ( product.nDuration > 0 ) // dated
					{
					}
					else
					{
						Debug.LogWarning("ERROR! Product must have at least one limitation ( COUNT or DURATION ) ");
					}
				}
				DataStatus = EDataStatus.DIRTY;

				return true;
			}

			return false;
		}
		return false;
	}
	#endregion

	#region property functions
	public	int	MyCount
	{
		get
		{
			return _nMyCount;
		}

		set
		{
			// During loading the count is stored as given and, for counted products, 0 means used
			// up: status OUTDATE and unequipped. Outside loading, 0 has no such effect, and only a
			// changed value marks DIRTY.
			if ( _bLoading == true )
			{
				_nMyCount = value;

				if ( product.nCount > 0 )
				{
					if ( value == 0 )
					{
						_eProductStatus = EProductStatus.OUTDATE;
						Equiped = false;
					}

				}
			}
			else
			{
				if ( _nMyCount != value )
				{
					_nMyCount = value;
					DataStatus = EDataStatus.DIRTY;
				}

			}
		}
	}
	
	public	DateTime	BuyDate
	{
		get { return _dtBuyDate; }
		set { if ( _dtBuyDate != value ) _dtBuyDate = value; }
	}

	public	DateTime	OpenDate
	{
		get { return _dtOpenDate; }
		set
		{ 
			// Assigning the same date does nothing, so the remaining days are not recomputed.
			if ( _dtOpenDate != value )
			{
				_dtOpenDate = value;

				// Milliseconds are dropped before nDuration days are added; ts is the time left
				// from now, and the int cast truncates toward zero. Example, nDuration 7: opened
				// now, ts is just under 7 days, giving 6; opened 7.5 days ago, ts is -0.5 days,
				// giving 0, so not yet expired; opened 8 days ago gives -1, which expires it.
				DateTime dt = new DateTime( _dtOpenDate.Year, _dtOpenDate.Month, _dtOpenDate.Day, _dtOpenDate.Hour, _dtOpenDate.Minute, _dtOpenDate.Second );
				dt = dt.AddDays( product.nDuration );
				TimeSpan ts = dt - System.DateTime.Now;
				_nMyDuration = (int)ts.TotalDays;


				// Counted products are never expired by date here, since nCount > 0 fails the
				// test.
				if ( _nMyDuration < 0 && product.nCount <= 0 ) // dated
				{
					_eProductStatus = EProductStatus.OUTDATE;
					Equiped = false;
				}

				DataStatus = EDataStatus.DIRTY;
			}
		}
	}

	public	int	MyDuration
	{
		// Adds 1 to the truncated days: a 7-day item just opened stores 6 and reads 7, and 0 on
		// the last partial day reads 1, so MyDuration > 0 holds until the stored value goes
		// negative.
		get	{ return _nMyDuration + 1; }
	}

	public	EDataStatus	DataStatus
	{
		get { return _eDataStatus; }
		set { _eDataStatus = value; }
	}

	public	EProductStatus	ProductStatus
	{
		// The MyCount and OpenDate setters write the field directly, without going through this
		// property.
		get { return _eProductStatus; }
		set
		{
			if ( _eProductStatus != value )
			{
				_eProductStatus = value;
				DataStatus = EDataStatus.DIRTY;
			}
		}
	}

	

	#endregion
}
#endregion

#region CCharItem
/// <summary>
/// Pairs a part object with its item info; info starts as an empty CInfoTableCharItem rather than
/// null.
/// </summary>
public class CCharItem
{
	public GameObject go;
	public CInfoTableCharItem info = new CInfoTableCharItem();

	public CCharItem() { }

	public CCharItem(GameObject p_go)
	{
		go = p_go;
	}
}
#endregion

#region class CCharBone
/// <summary>
/// Serializable so Unity can show and store it in the inspector as a bone Transform with a name.
/// </summary>
[System.Serializable]
public class CCharBone
{
	public Transform trBone;
	public string strName = string.Empty;
}
#endregion

#region CProductTable
/// <summary>
/// One product table row filled by Init_Tables; info refers to the shared CInfoTableCharItem whose
/// id is nInfoId.
/// </summary>
public class CProductTable
{
	public	int			nProductId = -1;
	public	int			nPublishingId = -1;
	public	EProductType	eType;
	public	int			nInfoId = -1;
	public	CInfoTableCharItem	info = null;

	public	string				strName = string.Empty;
	public	ECharShopCategoryID	eCharShopCategoryID;
	public	int			nLevelLimit = 1;
	public	int			nPriceCash = 0;
	public	int			nOldPriceCash = 0;
	public	int			nPricePoint = 0;
	public	int			nOldPricePoint = 0;
	/// <summary>
	/// nCount above 0 makes the product counted; otherwise nDuration gives the days of use counted
	/// from the item's OpenDate.
	/// </summary>
	public	int			nCount = 0;
	public	int			nDuration = 0;
	public	int			nGrade;
	public	EProductFunctionType		eFunctionType = EProductFunctionType.NONE;
	public	string						nFunctionParam1 = string.Empty;
	public	string						nFunctionParam2 = string.Empty;
	public	DateTime					dtCreationDate;
	public	EProductDistributionType	eProductDistributionType = EProductDistributionType.NONE;
	public	string						nDesc = string.Empty;

	/// <summary>
	/// Consecutive SALE rows with the same nInfoId share one listGroup list; only the first of them
	/// has bIsGroupMain set.
	/// </summary>
	public bool						bIsGroup = false;
	public bool						bIsGroupMain = false;
	public	List<CProductTable>		listGroup = new List<CProductTable>();
}
#endregion

#region CInfoTableCharItem
/// <summary>
/// One item info row; Init_Tables derives strResourcePath, eGender and eType from strResourceName,
/// and listMultiParts is a copy of the CHARITEM_MULTIPARTS row for eType.
/// </summary>
public class CInfoTableCharItem
{
	public	int	nId = -1;
	public	string strName = string.Empty;
	public	string strResourceName = string.Empty;
	public	string strResourcePath = string.Empty;
	public	ECharGender eGender = ECharGender.NONE;
	public	ECharItemType eType;
	public	bool bInResources;

	public	List<int> listMultiParts = null;
}
#endregion

#region CInfoTableCharAni
public class CInfoTableCharAni
{
	public	int nId = -1;
	public	string strNameKor = string.Empty;
	public	string strName = string.Empty;
	public	string strResourceName = string.Empty;
	public	string strResourcePath = string.Empty;
	public ECharGender eCoupleGender = ECharGender.NONE;
	public	int nCoupleId = -1;
	public	EFaceEmotion eFaceEmotion = EFaceEmotion.NONE;

	public	AnimationClip aniClip = null;

	public	float fSpeed = 1.0f;
	public	WrapMode wrapMode = WrapMode.Once;

	public ECharGender eGender = ECharGender.NONE;

	public	int nLayer = 0;

	public	bool bShowHanditem = true;
	public	bool bShowBack = true;
	public	bool bBreath = false;
	public	bool bBreathExternalParts = false;
	public	bool bLookAtEnable = true;

	public	string strEffect1ResourceName = string.Empty;
	public	float	fEffect1SpawnDelay = 0.0f;
	public	EEffectPositionType eEffect1PositionType = EEffectPositionType.NONE;
	public	float	fEffect1PositionY = 0.0f;
	public	float	fEffect1DepthZ = 0.0f;

	public	string strEffect2ResourceName = string.Empty;
	public	float	fEffect2SpawnDelay = 0.0f;
	public	EEffectPositionType eEffect2PositionType = EEffectPositionType.NONE;
	public	float	fEffect2PositionY = 0.0f;
	public	float	fEffect2DepthZ = 0.0f;

	public CInfoTableCharAni(){}

	/// <summary>
	/// The clip constructors take strName from the clip's name, so p_aniClip must not be null.
	/// </summary>
	public CInfoTableCharAni(AnimationClip p_aniClip)
	{
		strName = p_aniClip.name;
		aniClip = p_aniClip;
	}

	public CInfoTableCharAni(AnimationClip p_aniClip, bool p_bBreath)
	{
		strName = p_aniClip.name;
		aniClip = p_aniClip;

		bBreath = p_bBreath;
	}

	public CInfoTableCharAni(AnimationClip p_aniClip, bool p_bBreath, bool p_bBreathExternalParts)
	{
		strName = p_aniClip.name;
		aniClip = p_aniClip;

		bBreath = p_bBreath;
		bBreathExternalParts = p_bBreathExternalParts;
	}
}
#endregion

#region CCharTables
/// <summary>
/// Static lookups filled by Init_Tables and read by CMyCharItem and CEachCharacter.
/// </summary>
public class CCharTables
{
	#region public instance variable.
	public static string strInfoTableCharItem;
	public static string strProductTableCharItem;
	public static string[] strArrCharacterResourceList;
	#endregion

	#region public static variable.
	public	static Dictionary<int, CProductTable> dicCProductTableCharItem = new Dictionary<int, CProductTable>();
	public	static Dictionary<int, CInfoTableCharItem> dicCInfoTableCharItem = new Dictionary<int, CInfoTableCharItem>();
	public	static Dictionary<int, CProductTable> dicCProductTableGift = new Dictionary<int, CProductTable>();

	public	static Dictionary<int, CInfoTableCharAni> dicCInfoTableCharAni = new Dictionary<int, CInfoTableCharAni>();
	public	static Dictionary<int, CInfoTableCharAni> dicEmotionCInfoTableCharAni = new Dictionary<int, CInfoTableCharAni>();
	public	static Dictionary<int, CInfoTableCharAni> dicCoupleCInfoTableCharAni = new Dictionary<int, CInfoTableCharAni>();
	#endregion

	#region private static variable.
	/// <summary>
	/// When false, strInfoTableCharItem and strProductTableCharItem must be assigned before
	/// Init_Tables, which parses them either way.
	/// </summary>
	private static bool bLoadFromResources = false;
	#endregion

	#region public constructure.
	public CCharTables() {}
	#endregion

	#region public static function
	public static void Init_Tables()
	{
		// Table 데이터 읽어오고 기본 프리팹 추가
		if ( bLoadFromResources == true )
		{
			#region Load TextAsset
			TextAsset txtInfoTableCharItem = ( TextAsset )Resources.Load( "System/InfoTable/InfoTableCharItem", typeof( TextAsset ) );
			// A missing asset fails Unity's object-to-bool test, and Init_Tables then returns
			// before building any table.
			if ( txtInfoTableCharItem == false )
			{
				Debug.LogError("CSV파일 읽어오기 실패 - System/InfoTable/InfoTableCharItem.txt");
				return;
			}
			strInfoTableCharItem = txtInfoTableCharItem.text;

			TextAsset txtProductTableCharItem = ( TextAsset )Resources.Load( "System/InfoTable/ProductTableCharItem", typeof( TextAsset ) );
			if ( txtProductTableCharItem == false )
			{
				Debug.LogError("CSV파일 읽어오기 실패 - System/InfoTable/ProductTableCharItem.txt");
				return;
			}
			strProductTableCharItem = txtProductTableCharItem.text;
			#endregion
		}

		TextAsset txtCharacterResourceList = ( TextAsset )Resources.Load( "System/InfoTable/CharacterResourceList" );
		if ( txtCharacterResourceList )
		{
			// CharacterResourceList.txt에서 양끝 공백과 개행문자 제거
			string[] strArr = txtCharacterResourceList.text.Split(new char[] {'\n'});
			for ( int i = 0; i < strArr.Length; i++ )
				strArr[i] = strArr[i].Trim();
			strArrCharacterResourceList = strArr;
		}
		else
		{
			Debug.LogError("System/InfoTable/CharacterResourceList.txt is Needed!");
		}

        // Info table columns are read in order: id, name, resource name.
        ClassCSVReader classCSVReader = new ClassCSVReader(strInfoTableCharItem);

        for (int nRow = 0; nRow < classCSVReader.GetRowLength(); ++nRow)
		{
			CInfoTableCharItem info = new CInfoTableCharItem();

			int nColumn = 0;
            string nId                  = classCSVReader.GetCell(nRow, nColumn++);
            string strName              = classCSVReader.GetCell(nRow, nColumn++);
            string strResourceName      = classCSVReader.GetCell(nRow, nColumn++);
			
			info.nId = System.Convert.ToInt32(nId);
			info.strName = strName;
			info.strResourceName = strResourceName;

			// strResourceName needs at least four '_' parts. Example: a_b_m_hat_01 gives the path
			// a/b/m/hat/a_b_m_hat_01/, MALE because the third part is m (any other value gives
			// FEMALE), and HAT from the fourth part.
			string[] strArr = info.strResourceName.Split("_"[0]);
			info.strResourcePath = strArr[0] + "/" + strArr[1] + "/" + strArr[2] + "/" + strArr[3] + "/" + info.strResourceName + "/";

			info.eGender = ( (strArr[2].ToLower() == "m") ? ECharGender.MALE : ECharGender.FEMALE );

			string strTypeTemp = strArr[3].Trim();
			switch ( strTypeTemp )
			{
			case "back"			: info.eType = ECharItemType.BACK;			break;
			case "boots"			: info.eType = ECharItemType.BOOTS;			break;
			case "bootslong"	: info.eType = ECharItemType.BOOTSLONG;		break;
			case "bracelet"		: info.eType = ECharItemType.BRACELET;		break;
			case "earring"		: info.eType = ECharItemType.EARRING;		break;
			case "faceacc"		: info.eType = ECharItemType.FACEACC;		break;
			case "gloves"		: info.eType = ECharItemType.GLOVES;		break;
			case "hair"			: info.eType = ECharItemType.HAIR;			break;
			case "hat"			: info.eType = ECharItemType.HAT;			break;
			case "hbaghand"	: info.eType = ECharItemType.HBAGHAND;	break;
			case "hbaglong"	: info.eType = ECharItemType.HBAGLONG;	break;
			case "jacket"		: info.eType = ECharItemType.JACKET;		break;
			case "jackethat"	: info.eType = ECharItemType.JACKETHAT;	break;
			case "jacketlong"	: info.eType = ECharItemType.JACKETLONG;	break;
			case "maska"		: info.eType = ECharItemType.MASKA;			break;
			case "maskb"		: info.eType = ECharItemType.MASKB;			break;
			case "maskc"		: info.eType = ECharItemType.MASKC;			break;
			case "maskd"		: info.eType = ECharItemType.MASKD;			break;
			case "necklace"		: info.eType = ECharItemType.NECKLACE;		break;
			case "onepiece"		: info.eType = ECharItemType.ONEPIECE;		break;
			case "onepieceall"	: info.eType = ECharItemType.ONEPIECEALL;	break;
			case "onepieceswim"	: info.eType = ECharItemType.ONEPIECESWIM;	break;
			case "onepiecewide"	: info.eType = ECharItemType.ONEPIECEWIDE;	break;
			case "pants"		: info.eType = ECharItemType.PANTS;			break;
			case "pantshot"		: info.eType = ECharItemType.PANTSHOT;		break;
			case "pantsknee"	: info.eType = ECharItemType.PANTSKNEE;		break;
			case "pantswim"		: info.eType = ECharItemType.PANTSWIM;		break;
			case "ring"			: info.eType = ECharItemType.RING;			break;
			case "shirt"		: info.eType = ECharItemType.SHIRT;			break;
			case "shirtswim"	: info.eType = ECharItemType.SHIRTSWIM;		break;
			case "shoes"		: info.eType = ECharItemType.SHOES;			break;
			case "skirt"		: info.eType = ECharItemType.SKIRT;			break;
			case "skirtwide"	: info.eType = ECharItemType.SKIRTWIDE;		break;
			case "face" :	info.eType = ECharItemType.FACE;	break;
			case "haircolor" :	info.eType = ECharItemType.HAIRCOLOR;	break;
			case "upun" :	info.eType = ECharItemType.UPUN;	break;
			case "loun" :	info.eType = ECharItemType.LOUN;	break;
			// An unknown type leaves eType at the enum's default value, and that row of
			// CHARITEM_MULTIPARTS is copied.
			default				:
				Debug.LogWarning("No PartsType!"); break;
			}

			info.listMultiParts = CCharPartsInfo.CHARITEM_MULTIPARTS[ ( int )info.eType ].ToList();

			// Once an id is in the dictionary, later rows with it are skipped.
			if ( dicCInfoTableCharItem.ContainsKey( info.nId ) == true )
				continue;
			bool bTemp = false;
			// The resource name must equal a trimmed line of CharacterResourceList exactly, letter
			// case included.
			foreach ( string strTemp in strArrCharacterResourceList )
			{
				if ( info.strResourceName.Equals(strTemp) == true )
				{
					bTemp = true;
					break;
				}
			}
			if ( bTemp == true )
				dicCInfoTableCharItem.Add( info.nId, info );
			else
				Debug.LogWarning("Table에 있는 항목이 실제 Resources안에 없어서 dicCInfoTableCharItem에 추가되지 않았습니다.");
		}

        classCSVReader = new ClassCSVReader(strProductTableCharItem);

		CProductTable classCProductTableCharItemTemp = new CProductTable();
        for (int nRow = 0; nRow < classCSVReader.GetRowLength(); ++nRow)
		{
			CProductTable classCProductTableCharItem = new CProductTable();

			int nColumn = 0;
            string strProductID					= classCSVReader.GetCell(nRow, nColumn++);
            string strPublishingID				= classCSVReader.GetCell(nRow, nColumn++);
            string strProductType				= classCSVReader.GetCell(nRow, nColumn++);
            string strInfoID					= classCSVReader.GetCell(nRow, nColumn++);

			classCProductTableCharItem.nProductId		= Convert.ToInt32(strProductID);
			classCProductTableCharItem.nPublishingId	= Convert.ToInt32(strPublishingID);
			classCProductTableCharItem.eType			= (EProductType)System.Convert.ToInt32(strProductType);
			classCProductTableCharItem.nInfoId			= Convert.ToInt32(strInfoID);


			// A product whose info id was not loaded is skipped before its other columns are read,
			// so each stored product has an info.
			if ( dicCInfoTableCharItem.ContainsKey( classCProductTableCharItem.nInfoId ) == false ) continue;
			classCProductTableCharItem.info = dicCInfoTableCharItem[ classCProductTableCharItem.nInfoId ];

            string strName                      = classCSVReader.GetCell(nRow, nColumn++);
            string strCharShopCategoryID        = classCSVReader.GetCell(nRow, nColumn++);
            string strLevelLimit                = classCSVReader.GetCell(nRow, nColumn++);
            string strPriceCash                 = classCSVReader.GetCell(nRow, nColumn++);
            string strOldPriceCash              = classCSVReader.GetCell(nRow, nColumn++);
            string strPricePoint                = classCSVReader.GetCell(nRow, nColumn++);
            string strOldPricePoint             = classCSVReader.GetCell(nRow, nColumn++);
            string strCount                     = classCSVReader.GetCell(nRow, nColumn++);
            string strDuration                  = classCSVReader.GetCell(nRow, nColumn++);
            string strGradeID				    = classCSVReader.GetCell(nRow, nColumn++);
            string strFunctionType              = classCSVReader.GetCell(nRow, nColumn++);
            string strFunctionParam1            = classCSVReader.GetCell(nRow, nColumn++);
            string strFunctionParam2            = classCSVReader.GetCell(nRow, nColumn++);
            string strCreationDate              = classCSVReader.GetCell(nRow, nColumn++);
            string strProductDistributionType   = classCSVReader.GetCell(nRow, nColumn++);
            string strDesc                      = classCSVReader.GetCell(nRow, nColumn++);

				classCProductTableCharItem.strName = strName;

				string strTemp = strCharShopCategoryID;
				classCProductTableCharItem.eCharShopCategoryID = (ECharShopCategoryID)System.Convert.ToInt32(strTemp);

				// Empty cells take defaults: level limit 1, grade -1, and 0 for prices, count,
				// duration and the function and distribution types; the category and creation date
				// cells need values, since Convert.ToInt32 and DateTime.Parse throw on empty text.
				classCProductTableCharItem.nLevelLimit = strLevelLimit != string.Empty ? System.Convert.ToInt32(strLevelLimit) : 1;

				classCProductTableCharItem.nPriceCash = strPriceCash != string.Empty ? System.Convert.ToInt32(strPriceCash) : 0;

				classCProductTableCharItem.nOldPriceCash = strOldPriceCash != string.Empty ? System.Convert.ToInt32(strOldPriceCash) : 0;

				classCProductTableCharItem.nPricePoint = strPricePoint != string.Empty ? System.Convert.ToInt32(strPricePoint) : 0;

				classCProductTableCharItem.nOldPricePoint = strOldPricePoint != string.Empty ? System.Convert.ToInt32(strOldPricePoint) : 0;

				classCProductTableCharItem.nCount = strCount != string.Empty ? System.Convert.ToInt32(strCount) : 0;

				classCProductTableCharItem.nDuration = strDuration != string.Empty ? System.Convert.ToInt32(strDuration) : 0;

				classCProductTableCharItem.nGrade = strGradeID != string.Empty ? System.Convert.ToInt32(strGradeID) : -1;

				classCProductTableCharItem.eFunctionType = (EProductFunctionType)( strFunctionType != string.Empty ? System.Convert.ToInt32(strFunctionType) : 0 );

				classCProductTableCharItem.nFunctionParam1 = strFunctionParam1;
				classCProductTableCharItem.nFunctionParam2 = strFunctionParam2;

				classCProductTableCharItem.dtCreationDate = System.DateTime.Parse( strCreationDate );

				classCProductTableCharItem.eProductDistributionType = (EProductDistributionType)( strProductDistributionType != string.Empty ? System.Convert.ToInt32(strProductDistributionType) : 0 );
				
				classCProductTableCharItem.nDesc			= strDesc;

			// classCProductTableCharItemTemp is the last row added. Example: rows A, B and C with
			// one nInfoId, all SALE: at B, A becomes the main with listGroup [A, B] and B shares
			// that list; at C, B is already grouped, so C joins the same list, giving [A, B, C]
			// for all three.
			if ( classCProductTableCharItemTemp.nInfoId == classCProductTableCharItem.nInfoId &&
				 classCProductTableCharItemTemp.eProductDistributionType == EProductDistributionType.SALE  &&
				 classCProductTableCharItem.eProductDistributionType == EProductDistributionType.SALE )
			{
				if ( classCProductTableCharItemTemp.bIsGroup == false )
				{
					classCProductTableCharItemTemp.bIsGroup = true;
					classCProductTableCharItemTemp.bIsGroupMain = true;

					classCProductTableCharItemTemp.listGroup = new List<CProductTable>();
					classCProductTableCharItemTemp.listGroup.Add(classCProductTableCharItemTemp);

				}

				classCProductTableCharItem.bIsGroup = true;
				classCProductTableCharItemTemp.listGroup.Add(classCProductTableCharItem);
				classCProductTableCharItem.listGroup = classCProductTableCharItemTemp.listGroup;
			}

			// A duplicate product id keeps the earlier entry and resets the previous row to an
			// empty table, so the next row starts a new group.
			if ( dicCProductTableCharItem.ContainsKey( classCProductTableCharItem.nProductId ) == true )
			{
				classCProductTableCharItemTemp = new CProductTable();
				continue;
			}

			dicCProductTableCharItem.Add( classCProductTableCharItem.nProductId, classCProductTableCharItem );
			classCProductTableCharItemTemp = classCProductTableCharItem;

			// Gift products are stored in both dictionaries.
			if ( classCProductTableCharItem.eProductDistributionType == EProductDistributionType.GIFT )
			{
				dicCProductTableGift.Add( classCProductTableCharItem.nProductId, classCProductTableCharItem );
			}
			
		}
	}
	#endregion
}
#endregion
