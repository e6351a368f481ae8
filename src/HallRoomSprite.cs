/*
 * Holds the hall's sprite atlases and turns named atlases from _Atlases into ordered sprite arrays
 * that other hall code reads through the read-only properties. InitSprite must run before those
 * arrays or GetSouHead are used; it also initializes the order, purchasing and recruitment windows
 * and then calls their close handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class HallRoomSprite : MonoSingleton<HallRoomSprite>
{

	[InspectorAddTileAndStyle("纪念品图片资源", "")] public SpriteAtlas[] atlas_SouIcon; // 所有的图片
	[InspectorAddTileAndStyle("纪念品发布人小头像", "")] public SpriteAtlas[] atlas_SouHeadIcon; //小头像
	[InspectorAddTileAndStyle("特产物图片资源", "")] public SpriteAtlas[] atlas_Specialty;  // 所有的特产图片
	[InspectorAddTileAndStyle("城市大图标图", "")] public SpriteAtlas[] atlas_CityIcon;  // 所有的大图集
    [InspectorAddTileAndStyle("招募员工图片资源", "")]
	public SpriteAtlas[] atlas_Staff; // 所有的小人图片
    [InspectorAddTileAndStyle("订单人头像资源", "")]
	public SpriteAtlas[] atlas_OrderHead; // 所有的订单人头像
	[Header("城市大图")]
	public List<Sprite> _cityBigSprites;
	// 找特产
	private Sprite sp;
	private string rule;
	
	private Sprite[] specialtySprites; // 找特产
	private Sprite[] souvenirSprites;// 找纪念品
	private Sprite[] staffSprites; // 找小人
	private Sprite[] orderHeadSprites; // 找订单人物头像
	private Sprite[] souHeadSprites; // 找纪念品发布人头像

	/// <summary>
	/// InitSprite looks atlases up by name only in this list, while GetSpecialSprite searches
	/// atlas_Specialty instead.
	/// </summary>
	public List<SpriteAtlas> _Atlases;
	

	/// <summary>
	/// Tries each specialty atlas in order for a sprite named the id followed by _t_160 and returns
	/// the first hit, or null if no atlas has it.
	/// </summary>
	public Sprite GetSpecialSprite(int id)
	{
		rule = "_t_160";
		sp = null;
		Debug.Log("dsada"+id);
		for (int i = 0; i < atlas_Specialty.Length; i++)
		{
			sp = atlas_Specialty[i].GetSprite(id + rule);
			if (sp != null)
			{
				break;
			}
		}
		return sp;
	}

	/// <summary>
	/// Linear search by atlas name; returns the first match or null.
	/// </summary>
	public SpriteAtlas TryGetAltas(string _altasName)
	{
		for (int i = 0; i < _Atlases.Count; i++)
		{
			if (_Atlases[i].name.Equals(_altasName))
			{
				return _Atlases[i];
			}
		}

		return null;
	}
	public Sprite[] _specialtySprites => specialtySprites;

	public Sprite[] _souvenirSprites => souvenirSprites;
	public Sprite[] _staffSprites => staffSprites;
	public Sprite[] _OrderHeadSprites => orderHeadSprites;
	/// <summary>
	/// An id outside souHeadSprites makes the indexer throw, and the catch then returns element 42
	/// instead.
	/// </summary>
	public Sprite GetSouHead(int id)
	{
		try
		{
			return souHeadSprites[id];
		}
		catch
		{
			return souHeadSprites[42];
		}
	}
	// 国服纪念品图集id从42开始
	public void InitSprite()
	{
		SpriteAtlas _specialtyAtlas = TryGetAltas("Altas_Specialty");
		SpriteAtlas _souvenirAtlas = TryGetAltas("Altas_Souvenir");
		SpriteAtlas _staffAtlas = TryGetAltas("Altas_Staff");
		SpriteAtlas _orderHeadAtlas = TryGetAltas("Altas_OrderHead");
		SpriteAtlas _souHeadAtlas = TryGetAltas("Altas_SouHead");

		// Only the souvenir head array is built with true as the last argument; a name missing
		// from _Atlases passes null here.
		FenvaDexCommon.DealWithSpriteAltasOrder(ref specialtySprites, _specialtyAtlas, false);
		FenvaDexCommon.DealWithSpriteAltasOrder(ref souvenirSprites, _souvenirAtlas, false);
		FenvaDexCommon.DealWithSpriteAltasOrder(ref staffSprites, _staffAtlas, false);
		FenvaDexCommon.DealWithSpriteAltasOrder(ref orderHeadSprites, _orderHeadAtlas, false);
		FenvaDexCommon.DealWithSpriteAltasOrder(ref souHeadSprites, _souHeadAtlas, true);

		// All three windows are initialized before any of them is closed.
		HallRoomBuilder.instance.GetOrderWindow(true).Init();
		HallRoomBuilder.instance.GetPurchasingWindow().Init();
		HallRoomBuilder.instance.GetRecruitmentWindow().Init();
		HallRoomBuilder.instance.GetPurchasingWindow().BtnClick_CloseWindow();
		HallRoomBuilder.instance.GetOrderWindow(true).BtnClick_CloseWindow();
		HallRoomBuilder.instance.GetRecruitmentWindow().BtnClick_CloseWindow();
	}

}
