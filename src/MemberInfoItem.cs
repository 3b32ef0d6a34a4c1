/*
 * Fills one row of a guild member list from a GuildMemberInfo: icon, name with an office title,
 * level, feat, metal, power, and a status text picked from the member's group-fight state.
 */
using CSProtoData;
using UnityEngine;

public class MemberInfoItem : MonoBehaviour
{
  public UISprite iconSprite;
  public UILabel nameLabel;
  public UILabel mightLabel;
  public UILabel levelLabel;
  public UILabel metalLabel;
  public UILabel jungongLabel;
  public UILabel statusLabel;

  void Start()
  {
	}

  void Update()
  {

  }

  public void SetData(GuildMemberInfo memberInfo)
  {
    this.iconSprite.spriteName = memberInfo.icon;

    // An office that matches none of the four cases leaves the title empty, so the name ends with
    // a trailing space.
    string title = string.Empty;
    if (memberInfo.office == (int)PartyOfficeInfo.PARTY_OFFICEINFO_PRESIDENT)
    {
      title = GameLangrage.GetCharactor("576");
    }
    else if (memberInfo.office == (int)PartyOfficeInfo.DPTMANAGER)
    {
      title = GameLangrage.GetCharactor("577");
    }
    else if (memberInfo.office == (int)PartyOfficeInfo.TEACHINGELDER)
    {
      title = GameLangrage.GetCharactor("578");
    }
    else if (memberInfo.office == (int)PartyOfficeInfo.PARTY_OFFICEINFO_NORMAL)
    {
      title = GameLangrage.GetCharactor("568");
    }

    this.nameLabel.text = string.Format("[{0}] {1}", memberInfo.name, title);
    this.levelLabel.text = "Lv " + memberInfo.lv.ToString();
    // N0 adds group separators and no decimals; 12345 shows as 12,345 under an English culture.
    this.jungongLabel.text = memberInfo.feat.ToString("N0");
    this.metalLabel.text = memberInfo.metal.ToString("N0");
    this.mightLabel.text = memberInfo.power.ToString("N0");

    // The walking and falling states each have their own text; every other state value shares the
    // third text.
    if (memberInfo.state == (int)PartyMemberGVGState.PARTY_MEMBER_GVG_WALK)
    {
      this.statusLabel.text = string.Format("{0}:{1}", GameLangrage.GetCharactor("594"), GameLangrage.GetCharactor("691"));
    }
    else if (memberInfo.state == (int)PartyMemberGVGState.PARTY_MEMBER_GVG_FALLING)
    {
      this.statusLabel.text = string.Format("{0}:{1}", GameLangrage.GetCharactor("594"), GameLangrage.GetCharactor("969"));
    }
    else
    {
      this.statusLabel.text = string.Format("{0}:{1}", GameLangrage.GetCharactor("594"), GameLangrage.GetCharactor("979"));
    }
  }
}
