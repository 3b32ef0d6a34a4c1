/*
 * Holds the simplified-Chinese texts that GameLangrage.GetCharactor returns for "1-" keys.
 * InitDictory runs this method first, and its entries are then copied under "2-" keys for
 * traditional Chinese. Callers pass a key without its prefix, as DaysPlayModelUI does with "665"
 * and "1362". The values are of four kinds: plain labels, fragments meant to be joined with
 * numbers or names, string.Format templates with {0}-style placeholders, and texts carrying colour
 * codes or line-break escapes. The kind decides what a caller must supply.
 */
using UnityEngine;

// 游戏大量文字内容修改
public partial class GameLangrage
{
	/// <summary>
	/// Fills Charactor with the simplified-Chinese text for every "1-N" key. The keys are strings,
	/// not numbers, so "1-5" and "1-05" are different keys. Where an entry sits in this method has
	/// no effect on lookup: 1-159 is set after 1-170. A number skipped in the sequence is a key
	/// this method does not assign. A value is only the displayed text, so editing a figure inside
	/// it, such as a length limit or a daily count, changes the message and nothing else.
	/// </summary>
	private static void InitCNJianLanguage() {
		// 1-1 to 1-7 are short server-state and tag words with no placeholder. 1-561 and 1-562
		// hold longer forms of 1-1 and 1-2 with a trailing "..." under their own keys, so
		// rewording one pair leaves the other as it was.
		Charactor["1-1"] = "维护中";
		Charactor["1-2"] = "准备中";
		Charactor["1-3"] = "畅通";
		Charactor["1-4"] = "火爆";
		Charactor["1-5"] = "拥挤";
		Charactor["1-6"] = "推荐";
		Charactor["1-7"] = "新服";
		// 1-8 names the account and 1-835 the password in otherwise matching format-error
		// messages. They are separate keys and change separately.
		Charactor["1-8"] = "帐号输入格式错误";
		Charactor["1-9"] = "两次密码不一致";
		Charactor["1-10"] = "区";
		// The 6-16 range in 1-11, 1-20 and 1-21 is wording only. If one of the three is edited,
		// keep the other two in step with it.
		Charactor["1-11"] = "请输入6-16位数字或字母";
		Charactor["1-12"] = "邮箱格式错误";
		Charactor["1-13"] = "登入";
		// 1-13 to 1-15 are the login-form button labels. 1-613 repeats the text of 1-338 under
		// another key, next to the separate account-centre labels 1-1153 to 1-1155.
		Charactor["1-14"] = "绑定";
		Charactor["1-15"] = "注册";
		Charactor["1-16"] = "游客试玩";
		// The runs of spaces inside 1-17 and 1-18 are part of the value. They pad these shorter
		// labels toward the width of the four-character 1-19, so trimming them shifts the login
		// form layout. 1-420 is padded the same way.
		Charactor["1-17"] = "用  户  名";
		Charactor["1-18"] = "密       码";
		Charactor["1-19"] = "密码确认";
		Charactor["1-20"] = "账号6-16位数字或字母";
		Charactor["1-21"] = "密码6-16位数字或字母";
		Charactor["1-22"] = "请再次输入密码";
		Charactor["1-23"] = "确定";
		Charactor["1-24"] = "账号注册";
		Charactor["1-25"] = "点击选服";
		Charactor["1-26"] = "进入游戏";
		// The dashes framing 1-27 and 1-28 are literal text. The two entries use different dash
		// counts.
		Charactor["1-27"] = "----最近登录的服务器----";
		Charactor["1-28"] = "---所有服务器----";

		// 1-30 holds the same word as 1-18 without the padding spaces, so a label showing 1-30
		// keeps its natural width.
		Charactor["1-29"] = "账号";
		Charactor["1-30"] = "密码";
		Charactor["1-31"] = "忘记密码";
		Charactor["1-32"] = "邮箱";
		Charactor["1-33"] = "请输入正确的邮箱格式";
		// Both the comma and the closing exclamation mark in 1-34 are full-width. Other values,
		// such as 1-112 and 1-282, mix ASCII commas and question marks into Chinese text. Each
		// value is shown exactly as written, so punctuation changes are made key by key.
		Charactor["1-34"] = "将向该用户绑定的邮箱内发送动态密码邮件，请注意查收！";
		Charactor["1-35"] = "版本";
		Charactor["1-36"] = "任务";
		Charactor["1-37"] = "商城";
		Charactor["1-38"] = "军营";
		Charactor["1-39"] = "仓库";
		Charactor["1-40"] = "军团";
		Charactor["1-41"] = "好友";
		Charactor["1-42"] = "争霸";
		Charactor["1-43"] = "出征";
		Charactor["1-44"] = "设置";
		Charactor["1-45"] = "排行";
		Charactor["1-46"] = "活动";
		Charactor["1-47"] = "邮件";
		// 1-48 repeats the text of 1-38 under its own key. Editing one leaves the other unchanged,
		// so change both where two screens must match.
		Charactor["1-48"] = "军营";
		Charactor["1-49"] = "钢铁";
		Charactor["1-50"] = "军需";

		Charactor["1-51"] = "军需加工厂";
		Charactor["1-52"] = "炼钢厂";
		Charactor["1-53"] = "军需产量";
		Charactor["1-54"] = "军需工";
		Charactor["1-55"] = "冶炼工";
		Charactor["1-56"] = "钢铁产量";
		Charactor["1-57"] = "花费";
		Charactor["1-58"] = "军需已满，无法生产！";
		Charactor["1-59"] = "钢铁已满，无法生产！";
		Charactor["1-60"] = "科研中心";
		Charactor["1-61"] = "可前往科研中心提高产量";
		// 1-62 and 1-63 are single units with no placeholder, so a count has to be placed in front
		// of each: 5 before 1-62 and 30 before 1-63 read "5分30秒". 1-367 and 1-363 are the
		// two-character minute and hour forms, and 1-234 and 1-235 are the day and hour units.
		Charactor["1-62"] = "分";
		Charactor["1-63"] = "秒";

		Charactor["1-64"] = "全部";
		// 1-65 and 1-66 are the short names of the light and medium tanks, and 1-318 is the heavy
		// one. 1-753 to 1-755 hold the full names under separate keys.
		Charactor["1-65"] = "轻坦";
		Charactor["1-66"] = "中坦";

		Charactor["1-67"] = "升级";
		Charactor["1-68"] = "提高火力";

		// 1-69 to 1-72 end in a full-width colon, so anything placed after one of them follows the
		// colon with no space. For example, 12 after 1-69 reads "等级：12".
		Charactor["1-69"] = "等级：";
		Charactor["1-70"] = "当前效果：";
		Charactor["1-71"] = "下级效果：";
		Charactor["1-72"] = "消耗：";
		Charactor["1-73"] = "提高生命";
		Charactor["1-74"] = "提高护甲";
		Charactor["1-75"] = "提高钢铁产量";
		Charactor["1-76"] = "提高军需产量";
		// 1-77 uses an ASCII colon and 1-80 a full-width one for the same word. A caller chooses
		// the punctuation by choosing the key. 1-101 to 1-104 are likewise ASCII-colon forms of
		// 1-69, 1-79, 1-80 and 1-81.
		Charactor["1-77"] = "火力:";
		Charactor["1-78"] = "生命";
		Charactor["1-79"] = "生命：";
		Charactor["1-80"] = "火力：";
		Charactor["1-81"] = "护甲：";
		Charactor["1-82"] = "查看详情";
		Charactor["1-83"] = "关闭详情";
		Charactor["1-84"] = "暴击：";
		Charactor["1-85"] = "暴击伤害：";
		Charactor["1-86"] = "伤害加成：";
		Charactor["1-87"] = "伤害减免：";
		Charactor["1-88"] = "攻击距离：";
		Charactor["1-89"] = "米";
		Charactor["1-90"] = "杀伤半径：";
		Charactor["1-91"] = "攻击偏移：";
		Charactor["1-92"] = "机动性能：";
		Charactor["1-93"] = "升衔";

		Charactor["1-94"] = "训练";
		Charactor["1-95"] = "火力";
		Charactor["1-96"] = "护甲";
		Charactor["1-97"] = "耐久";
		Charactor["1-98"] = "战力";
		Charactor["1-99"] = "一键升级";
		Charactor["1-100"] = "升级后属性";
		Charactor["1-101"] = "等级:";
		Charactor["1-102"] = "生命:";
		Charactor["1-103"] = "火力:";
		Charactor["1-104"] = "护甲:";
		Charactor["1-105"] = "进阶后属性";
		Charactor["1-106"] = "进阶加成";
		// 1-107 to 1-109 end in an ASCII colon and 1-110 and 1-111 have none, so the five rank
		// names cannot be swapped freely where a colon is or is not wanted.
		Charactor["1-107"] = "下士:";
		Charactor["1-108"] = "中尉:";
		Charactor["1-109"] = "少校:";
		Charactor["1-110"] = "大将";
		Charactor["1-111"] = "元帅";
		// 1-112, 1-113, 1-219, 1-220 and 1-1330 are separate connection messages. Each is a fixed
		// sentence with no placeholder, so no error detail can be inserted into them.
		Charactor["1-112"] = "暂时连接不上服务器,是否需要再次连接?";
		Charactor["1-113"] = "网络连接异常";
		Charactor["1-114"] = "保存属性";
		Charactor["1-115"] = "训练成果";
		Charactor["1-116"] = "目前拥有：";
		Charactor["1-117"] = "普通训练：";
		Charactor["1-118"] = "加强训练：";
		Charactor["1-119"] = "魔鬼训练：";
		// 1-120 tells the player that trained attributes must be saved. 1-114 is the save label
		// tied to attributes and 1-144 the generic one.
		Charactor["1-120"] = "训练后的属性需要保存才能生效";
		// The dashes around the two faction names belong to the value. 1-180 and 1-181 hold the
		// same names without them.
		Charactor["1-121"] = "-----蓝色雷霆-----";
		Charactor["1-122"] = "-----红色风暴-----";
		Charactor["1-123"] = "加入阵营";

		Charactor["1-125"] = "请选择头像";
		Charactor["1-126"] = "创建角色";
		Charactor["1-127"] = "名称:";
		Charactor["1-128"] = "您的名字不能为空";
		// The three-character minimum appears only in this message. Editing it does not change any
		// length check.
		Charactor["1-129"] = "您的名字长度过短，最少需要3个字符或汉字";

		Charactor["1-130"] = "后勤基地";
		Charactor["1-131"] = "改造";
		// 1-132 repeats 1-99, 1-142 repeats 1-53 and 1-152 repeats 1-96, each under its own key,
		// so every screen keeps its own copy of the wording.
		Charactor["1-132"] = "一键升级";
		Charactor["1-133"] = "所需金币：";
		Charactor["1-134"] = "消耗:";
		Charactor["1-135"] = "升阶";
		Charactor["1-136"] = "布阵";
		Charactor["1-137"] = "已上阵";
		Charactor["1-138"] = "点击上阵";
		Charactor["1-139"] = "当前队伍";
		Charactor["1-140"] = "总战力";
		Charactor["1-141"] = "一键布阵";
		Charactor["1-142"] = "军需产量";
		Charactor["1-143"] = "金币";
		Charactor["1-144"] = "保存";
		Charactor["1-145"] = "已携带的技能";
		// The full-width parentheses in 1-146, 1-402 and 1-403 belong to the value, unlike the
		// ASCII parentheses of 1-512.
		Charactor["1-146"] = "（点击图标替换技能）";
		Charactor["1-147"] = "出战阵容";
		Charactor["1-148"] = "金币不足，是否前往购买？";
		Charactor["1-149"] = "科研等级不能高于玩家等级！";
		Charactor["1-150"] = "钻石不足，是否前往充值？";
		Charactor["1-151"] = "产量";
		Charactor["1-152"] = "护甲";
		Charactor["1-153"] = "详细信息";
		Charactor["1-154"] = "获得途径：";
		// 1-155 and 1-156 are the two halves that wrap a chapter number: 1-155, then 3, then 1-156
		// read "第3章". 1-1075 and 1-1240 wrap a day the same way, but with a {0} placeholder inside
		// one value.
		Charactor["1-155"] = "第";
		Charactor["1-156"] = "章";

		Charactor["1-157"] = "开战";
		Charactor["1-158"] = "阵型设置";
		Charactor["1-160"] = "普通难度";
		Charactor["1-161"] = "精英难度";
		Charactor["1-162"] = "消耗体力：";
		Charactor["1-163"] = "剩余挑战：";
		Charactor["1-164"] = "推荐战力：";
		Charactor["1-165"] = "获得条件：";
		Charactor["1-166"] = "星等数和战后获得勋章相同";
		Charactor["1-167"] = "可能获得：";
		Charactor["1-168"] = "勇气勋章";
		Charactor["1-169"] = "无畏勋章";
		Charactor["1-170"] = "荣誉勋章";

		Charactor["1-159"] = "扫荡";
		Charactor["1-172"] = "扫荡1次";
		// 1-172 spells out one sweep as fixed text, while 1-173 takes the count as {0}, so 10
		// gives "扫荡10次". In any value passed through string.Format, a literal brace must be
		// written as "{{" or "}}", or formatting throws.
		Charactor["1-173"] = "扫荡{0}次";
		// 1-174 ends in an ASCII colon while 1-163, with nearly the same words, ends in a
		// full-width one. The count shown after either is supplied separately.
		Charactor["1-174"] = "剩余挑战次数:";

		Charactor["1-175"] = "副本";
		Charactor["1-176"] = "战";
		// 1-177 and 1-98 hold the same word for combat power, and 1-140 is the total. 1-718 is the
		// formatted form, where 8000 gives "战力：8000".
		Charactor["1-177"] = "战力";
		Charactor["1-178"] = "司令部";
		Charactor["1-179"] = "更改头像";
		Charactor["1-180"] = "蓝色雷霆";
		Charactor["1-181"] = "红色风暴";

		Charactor["1-182"] = "修改";
		Charactor["1-183"] = "经验：";
		Charactor["1-184"] = "账号ID：";
		Charactor["1-185"] = "军需：";
		Charactor["1-186"] = "钢铁：";
		Charactor["1-187"] = "取消";
		Charactor["1-188"] = "昵称：";
		Charactor["1-189"] = "请输入新的角色名";
		Charactor["1-190"] = "本次修改昵称将花费";
		Charactor["1-191"] = "确认修改";
		Charactor["1-192"] = "角色更名";
		Charactor["1-193"] = "体力回复时间";
		Charactor["1-194"] = "体力全部回满";
		Charactor["1-195"] = "昵称修改成功";
		Charactor["1-196"] = "头像修改成功";
		Charactor["1-197"] = "技能携带";
		Charactor["1-198"] = "携带";
		Charactor["1-199"] = "保存设置";

		Charactor["1-200"] = "替换";
		Charactor["1-201"] = "兵种信息";
		Charactor["1-202"] = "阵容设置";
		// 1-203 to 1-205 number three lineups in the text itself, and 1-1375 to 1-1377 do the same
		// for three formations. No value takes the number as a placeholder, so a fourth slot needs
		// a new key.
		Charactor["1-203"] = "阵容1";
		Charactor["1-204"] = "阵容2";
		Charactor["1-205"] = "阵容3";
		Charactor["1-206"] = "星级：";
		Charactor["1-207"] = "星";
		// 1-208 to 1-217 hold the numerals one to ten on consecutive keys in ascending order. Keep
		// that order if a key is built from a count.
		Charactor["1-208"] = "一";
		Charactor["1-209"] = "二";
		Charactor["1-210"] = "三";
		Charactor["1-211"] = "四";
		Charactor["1-212"] = "五";
		Charactor["1-213"] = "六";
		Charactor["1-214"] = "七";
		Charactor["1-215"] = "八";
		Charactor["1-216"] = "九";
		Charactor["1-217"] = "十";
		Charactor["1-218"] = "体力：";

		Charactor["1-219"] = "您的网络出错啦，请重新连接服务器";
		Charactor["1-220"] = "服务器连接超时，请检查网络状况并重新连接";
		Charactor["1-221"] = "重新连接";
		Charactor["1-222"] = "系统提示";
		Charactor["1-223"] = "成长任务";
		Charactor["1-224"] = "日常任务";
		Charactor["1-225"] = "领取奖励";
		Charactor["1-226"] = "奖励：";
		Charactor["1-227"] = "进度：";
		Charactor["1-228"] = "前往";
		Charactor["1-229"] = "已完成";
		Charactor["1-230"] = "资源不足";
		Charactor["1-231"] = "需消耗";
		Charactor["1-232"] = "立刻完成";
		Charactor["1-233"] = "领取";
		Charactor["1-234"] = "天";
		Charactor["1-235"] = "时";

		Charactor["1-236"] = "兵工厂";
		Charactor["1-237"] = "剩余:";
		Charactor["1-238"] = "升级材料不足";
		// 1-239 to 1-244 are single-character nation abbreviations. 1-243 holds the same character
		// as 1-417 and 1-1029, which mean "medium", so these stay as separate keys and editing one
		// does not touch the others.
		Charactor["1-239"] = "德";
		Charactor["1-240"] = "苏";
		Charactor["1-241"] = "美";
		Charactor["1-242"] = "英";
		Charactor["1-243"] = "中";
		Charactor["1-244"] = "日";
		Charactor["1-245"] = "立刻完成将消耗：";
		Charactor["1-246"] = "是否继续";
        // From 1-247 to 1-264 the lines are indented with spaces instead of tabs. The indentation
        // sits outside the quotes and has no effect on any value.
        Charactor["1-247"] = "已回复满";
        Charactor["1-248"] = "今日可购买次数";
        Charactor["1-249"] = "花费少量钻石可购买金币";
        Charactor["1-250"] = "购买：";
        Charactor["1-251"] = "已用尽";
        Charactor["1-252"] = "花费少量钻石可购买体力";
        Charactor["1-253"] = "获得";
        Charactor["1-254"] = "体力";
        // 1-255 starts with the unit that follows a number, so 10 placed before it reads
        // "10分钟内通关副本". The number is not part of the value.
        Charactor["1-255"] = "分钟内通关副本";
		Charactor["1-256"] = "体力不足，是否前往购买？";
        Charactor["1-257"] = "购买体力";
        Charactor["1-258"] = "该副本挑战次数已用完";
        Charactor["1-259"] = "购买";
        // 1-260, 1-261 and 1-262 are fragments around a level: 1-260, then 10, then 1-261 and
        // 1-262 read "该关卡将在10级开启". 1-549 and 1-560 express the same idea in one value with {0}.
        Charactor["1-260"] = "该关卡将在";
        Charactor["1-261"] = "级";
        Charactor["1-262"] = "开启";
        Charactor["1-263"] = "今日挑战次数已用完";
        Charactor["1-264"] = "可将该关卡挑战次数重置";
		Charactor["1-265"] = "本关卡剩余重置次数";

		Charactor["1-268"] = "今日可扫荡次数不足";
		Charactor["1-269"] = "宝箱";
		Charactor["1-270"] = "材料";
		Charactor["1-271"] = "使用";
		Charactor["1-272"] = "出售";
		Charactor["1-273"] = "仓库";
		Charactor["1-274"] = "出售获得:";
		// The digit at the end of 1-275 is literal text and takes no argument.
		Charactor["1-275"] = "出售道具1";

		Charactor["1-276"] = "选择出售数量";
		Charactor["1-277"] = "合成";
		Charactor["1-278"] = "物品介绍";
		Charactor["1-279"] = "兵种";
		Charactor["1-280"] = "无";

		Charactor["1-281"] = "功勋值不足";
		// 1-282 and 1-393 are resource-shortage prompts like 1-148 and 1-150. The first two use
		// ASCII punctuation and the last two full-width punctuation, so their end marks differ on
		// screen.
		Charactor["1-282"] = "钢铁不足,是否前往购买和使用?";
		Charactor["1-283"] = "阵容设置成功";

		Charactor["1-285"] = "消耗";
		Charactor["1-286"] = "最多只能携带2种技能上阵";
		Charactor["1-287"] = "道具数量已达上限";
		Charactor["1-288"] = "未装备";
		Charactor["1-289"] = "托管";

		Charactor["1-290"] = "当前拥有：";
		Charactor["1-291"] = "战斗奖励：";
		Charactor["1-292"] = "再战一次";
		Charactor["1-293"] = "升级装备";
		Charactor["1-294"] = "提升兵种";
		Charactor["1-295"] = "升级装备和提升兵种增加战力再回来试试";
		Charactor["1-296"] = "关闭";
		Charactor["1-297"] = "暂停";
		Charactor["1-298"] = "胜利条件";
		Charactor["1-299"] = "退出副本";
		Charactor["1-300"] = "继续游戏";
		Charactor["1-301"] = "合成全部";
		Charactor["1-302"] = "对坦克额外伤害";
		Charactor["1-303"] = "对士兵额外伤害";
		Charactor["1-304"] = "对自行火炮额外伤害";
		Charactor["1-305"] = "暴击";
		Charactor["1-306"] = "生命加成:";
		Charactor["1-307"] = "火力加成:";
		Charactor["1-308"] = "护甲加成:";
		Charactor["1-309"] = "兵种碎片不足";
		Charactor["1-310"] = "进阶等级已满";
		Charactor["1-311"] = "进阶成功";
		Charactor["1-312"] = "钻石";
		Charactor["1-313"] = "物品不存在";
		Charactor["1-314"] = "数量不足";
		Charactor["1-315"] = "升级成功";
		Charactor["1-316"] = "伤害加成";
		Charactor["1-317"] = "伤害减免";
		Charactor["1-318"] = "重坦";
		Charactor["1-319"] = "士兵";
		Charactor["1-320"] = "抵抗前线";
		Charactor["1-321"] = "保护司令部不被攻破";
		Charactor["1-322"] = "兑换商城";
		Charactor["1-323"] = "历史最高";
		Charactor["1-324"] = "免费挑战次数:";
		Charactor["1-325"] = "配件等级不能高于兵种等级";
		Charactor["1-326"] = "兵种等级不能高于玩家等级";
		// 1-327 ends on a comparison, so the threshold must follow it: 50% after it reads
		// "运输车剩余血量大于等于50%". The value carries no unit of its own.
		Charactor["1-327"] = "运输车剩余血量大于等于";
		Charactor["1-328"] = "成功护送运输车";
		Charactor["1-329"] = "该关卡尚未解锁";
		Charactor["1-330"] = "通关副本";
		// 1-331 and 1-332 bracket a count: 1-331, then 3, then 1-332 read "战车/士兵至少存活3辆/队". The
		// slashes pair each unit word with its measure word.
		Charactor["1-331"] = "战车/士兵至少存活";
		Charactor["1-332"] = "辆/队";
		Charactor["1-333"] = "玩家等级不足，当前等级需达到";
		Charactor["1-334"] = "该关卡需3星通关才可开启扫荡功能";
		Charactor["1-335"] = "体力数量不足";
		Charactor["1-336"] = "镜头复位";
		Charactor["1-337"] = "当前阵容为空,请在阵容设置中设置阵容";
		Charactor["1-338"] = "切换账号";

		Charactor["1-339"] = "每10分钟获得一次钢铁/军需";
		// Bracketed six-digit hex codes such as "[64B5F9]" and "[ffffff]" set the colour of the
		// text that follows, and "[-]" elsewhere ends the current colour. They are part of the
		// rendered string, so they must survive any rewording intact. Here {0} = 2 gives a blue
		// label followed by a white "2".
		Charactor["1-340"] = "[64B5F9]闲置工人：[ffffff]{0}";

		// 1-341 repeats 1-307 with its ASCII colon, while 1-342 to 1-344 are the same three bonus
		// words with no colon at all. Pick the key by the punctuation the screen needs.
		Charactor["1-341"] = "火力加成:";
		Charactor["1-342"] = "护甲加成";
		Charactor["1-343"] = "火力加成";
		Charactor["1-344"] = "生命加成";
		Charactor["1-345"] = "等级已达到上限";
		// 1-346 repeats 1-310, and 1-345 is the level-cap form. The keys stay separate, so each
		// can be reworded alone.
		Charactor["1-346"] = "进阶等级已满";
		Charactor["1-347"] = "是否额外消耗";
		Charactor["1-348"] = "完成进阶";
		Charactor["1-349"] = "物品已达到上限";
		Charactor["1-350"] = "数量为0，请购买后再携带";
		Charactor["1-351"] = "是否取消生产并返还全部资源？";

		Charactor["1-352"] = "拥有：";
		Charactor["1-353"] = "附件：";
		Charactor["1-354"] = "发件人：";
		Charactor["1-355"] = "领取附件成功";
		Charactor["1-356"] = "当前没有任何邮件！";

		Charactor["1-357"] = "功勋值";
		Charactor["1-358"] = "当前任务";
		Charactor["1-359"] = "任务开始";
		Charactor["1-360"] = "任务完成";
		Charactor["1-361"] = "任务失败";
		Charactor["1-362"] = "当前挑战";
		Charactor["1-363"] = "小时";
		Charactor["1-364"] = "前";
		Charactor["1-365"] = "激活";
		Charactor["1-366"] = "点击继续";
		Charactor["1-367"] = "分钟";
		Charactor["1-368"] = "世界";
		Charactor["1-369"] = "阵营";
		Charactor["1-370"] = "私聊";
		Charactor["1-371"] = "最多输入100个字";
		Charactor["1-372"] = "请输入聊天内容";
		// 1-373 and 1-374 wrap a player name: 1-373, then the name, then 1-374 form one
		// confirmation question, and 1-375 spells out the consequence. Neither part has a
		// placeholder.
		Charactor["1-373"] = "是否确认将";
		Charactor["1-374"] = "加入黑名单";
		Charactor["1-375"] = "加入黑名单后将无法收到该玩家的邮件和聊天内容！";
		Charactor["1-376"] = "加为好友";
		Charactor["1-377"] = "阵营:";
		Charactor["1-378"] = "当前未加入任何阵营";

		// The "★" prefix is part of each value, as in the other rule lines 1-391, 1-697 and 1-739,
		// so wording edits should keep it.
		Charactor["1-379"] = "★玩家每天可获得2次挑战机会,单个关卡的挑战次数不限，只有重置时才会减少一次挑战次数";
		Charactor["1-380"] = "★通过的关卡越多，得到的奖励越多";
		Charactor["1-381"] = "★每通过一关，下一关将会恢复所有单位的血量与主堡的血量";
		Charactor["1-382"] = "挑战次数";
		Charactor["1-383"] = "退出副本将不能获得当前奖励，是否退出?";
		Charactor["1-384"] = "点数不足";
		Charactor["1-385"] = "已上场";
		Charactor["1-386"] = "波";
		Charactor["1-387"] = "当前积分";
		Charactor["1-388"] = "生存条件";
		Charactor["1-389"] = "累计获得";
		Charactor["1-390"] = "本波奖励";
		Charactor["1-391"] = "★抵抗前线排行榜将根据玩家历史最高通关数进行排名";
		// 1-392 takes the unit limit as {0}, so 5 gives "上场兵种数量不能超过5个".
		Charactor["1-392"] = "上场兵种数量不能超过{0}个";

		Charactor["1-393"] = "军需不足,是否前往购买和使用?";
		Charactor["1-394"] = "科研点";
		Charactor["1-395"] = "科研点不足";
		Charactor["1-396"] = "删除该科技需消耗";
		Charactor["1-397"] = "科技手册";
		// 1-398 repeats 1-323 word for word.
		Charactor["1-398"] = "历史最高";
		Charactor["1-399"] = "主线副本";
		Charactor["1-400"] = "排位";
		Charactor["1-401"] = "当前军衔";
		
		// 1-402 and 1-403 put the difficulty word in full-width parentheses, and 1-160 and 1-161
		// give the same two difficulties without them. 1-691 to 1-693 are three one-word levels,
		// including 困难.
		Charactor["1-402"] = "普通（难度）";
		Charactor["1-403"] = "精英（难度）";
		Charactor["1-404"] = "兵营";

		Charactor["1-406"] = "阵营中兵种不得全部为空";
		Charactor["1-407"] = "进入兵营";
		Charactor["1-408"] = "继续副本";
		Charactor["1-409"] = "阵容中部分兵种处于休整中或耐久度/疲劳值过低导致无法出战,是否继续战斗?";
		Charactor["1-410"] = "阵容中所有兵种耐久度/疲劳值过低而无法出战，请前往兵营";
		Charactor["1-411"] = "操作完成";
		Charactor["1-412"] = "是否前往商店购买";
		Charactor["1-413"] = "全属性";
		// {0} must already be a percentage. 85 shows as "85%", but 0.85 would show as "0.85%". The
		// "%" after the brace is literal text, not a format specifier.
		Charactor["1-414"] = "进阶成功率:[ffcc00]{0}%";
		// 1-415 to 1-419 run from very high to very low on five consecutive keys. 1-414 shows the
		// rate as a number instead.
		Charactor["1-415"] = "极高";
		Charactor["1-416"] = "高";
		Charactor["1-417"] = "中";
		Charactor["1-418"] = "低";
		Charactor["1-419"] = "极低";
		Charactor["1-420"] = "所       需：";
		Charactor["1-421"] = "升阶失败";
		Charactor["1-422"] = "合成花费";
		Charactor["1-423"] = "升级所需材料不足,请点击材料图标查看材料来源!";
		Charactor["1-425"] = "最多拥有5个工人，无法再购买！";
		Charactor["1-426"] = "分配所需材料不足";
		Charactor["1-427"] = "分配完毕";
		Charactor["1-428"] = "分配已达到上限";
		Charactor["1-430"] = "重置分配";
		Charactor["1-431"] = "成就";
		Charactor["1-432"] = "日常任务";
		Charactor["1-433"] = "暂时没11有可接的任务";
		Charactor["1-434"] = "购买成功";

		Charactor["1-435"] = "战场";
		Charactor["1-436"] = "阵容";
		
		Charactor["1-437"] = "您收到一封新邮件";
		Charactor["1-438"] = "原价:";
		Charactor["1-439"] = "是否花费：";
		Charactor["1-440"] = "专属";
		Charactor["1-441"] = "兵种";
		Charactor["1-442"] = "Vip商城";

		Charactor["1-443"] = "精英副本将在通过副本普通（难度)第1章后开启!";
		Charactor["1-444"] = "恭喜升级";
		Charactor["1-445"] = "点击继续";

		Charactor["1-446"] = "军需储存上限";
		Charactor["1-447"] = "钢铁储存上限";
		Charactor["1-448"] = "兵种等级上限";
		Charactor["1-449"] = "当前工人数";
		Charactor["1-450"] = "科技点总数";
		Charactor["1-451"] = "战地商店";
		Charactor["1-452"] = "刷新";
		Charactor["1-453"] = "刷新倒计时";
		// 1-455 is a discount suffix with no number, so 8 placed before it reads "8折". 1-985 is
		// the standalone word for a discount.
		Charactor["1-455"] = "折";
		Charactor["1-456"] = "未开启";
		Charactor["1-457"] = "竞技场";
		Charactor["1-458"] = "已解锁";
		Charactor["1-459"] = "未解锁";
		Charactor["1-460"] = "挑战";
		Charactor["1-461"] = "积分";
		Charactor["1-462"] = "战报";
		Charactor["1-463"] = "规则";
		Charactor["1-464"] = "排名";
		Charactor["1-465"] = "查看阵容";
		Charactor["1-466"] = "阵容调整";
		Charactor["1-467"] = "刷新对手";
		Charactor["1-468"] = "总波数";
		Charactor["1-469"] = "删除";
		Charactor["1-470"] = "姓名";
		Charactor["1-471"] = "查看阵容";
		Charactor["1-472"] = "移除好友";
		Charactor["1-473"] = "我的排名";
		Charactor["1-474"] = "排行榜";
		Charactor["1-475"] = "挑战商店";
		Charactor["1-476"] = "争霸商店";
		Charactor["1-477"] = "军团商店";
		Charactor["1-478"] = "令牌";
		Charactor["1-479"] = "烟草";
		Charactor["1-480"] = "军团贡献";
		// Line breaks are written as "\n" and "\r" escapes inside one value rather than split
		// across keys, so any label showing 1-481, 1-681 or 1-1347 must allow several lines. The
		// order of the two escapes varies: 1-681 uses "\r\n" and 1-624 uses "\n\r".
		Charactor["1-481"] = "1.每日0点，进行竞技场排名奖励结算，奖励通过邮箱发放.\n\r2.若战斗胜利，且防守方的排名高于进攻方，则将双方的排名互换.\n\r3.若进攻方挑战失败，则进攻方名次不变\r.\n4.玩家按挑战次数领取宝箱奖励.";
		Charactor["1-482"] = "前";
		Charactor["1-483"] = "未上榜";
		Charactor["1-484"] = "当前账号被其它用户占用";
		Charactor["1-485"] = "申请发送成功";
		Charactor["1-486"] = "拒绝";
		Charactor["1-487"] = "好友列表";
		Charactor["1-488"] = "好友";
		Charactor["1-489"] = "发送";
		Charactor["1-490"] = "聊天";
		Charactor["1-491"] = "游戏好友";
		Charactor["1-492"] = "推荐好友";
		Charactor["1-493"] = "申请列表";
		Charactor["1-494"] = "添加好友";

		Charactor["1-495"] = "热卖";

		Charactor["1-496"] = "出战阵容无伤通关副本";
		// 1-496 and 1-497 are two battle goals with fixed thresholds, no losses and losses under
		// 50%. Neither takes an argument.
		Charactor["1-497"] = "出战阵容伤亡50%以下通关副本";

		Charactor["1-498"] = "耐久度";
		Charactor["1-499"] = "疲劳值";
		Charactor["1-500"] = "耐久度达到上限，不可恢复";
		Charactor["1-501"] = "疲劳值达到上限，不可恢复";
		Charactor["1-502"] = "休整";
		Charactor["1-503"] = "邮箱可以保存100封邮件，邮件最多保存30天";

		Charactor["1-504"] = "标题";
		Charactor["1-505"] = "内容";
		Charactor["1-506"] = "全部领取";
		Charactor["1-507"] = "火力升级";
		Charactor["1-508"] = "护甲升级";
		Charactor["1-509"] = "生命升级";

		Charactor["1-510"] = "点击查看详情";
		Charactor["1-511"] = "掉落详情";

		Charactor["1-512"] = "(精英)";
		Charactor["1-513"] = "该关卡未开启";
		Charactor["1-514"] = "点击查看进阶加成";
		Charactor["1-515"] = "后激活";
		Charactor["1-516"] = "战斗中对";
		// 1-516 and 1-517 wrap a unit type: 1-516, then 坦克, then 1-517 read "战斗中对坦克造成30%伤害加成".
		Charactor["1-517"] = "造成30%伤害加成";
		Charactor["1-518"] = "兵种介绍";
		Charactor["1-519"] = "[FFCC00]对以下单位造成额外伤害[ffffff](点击查看)";
		Charactor["1-520"] = "阶";
		Charactor["1-521"] = "所需物品";
		Charactor["1-522"] = "投降";
		Charactor["1-523"] = "你确定要退出游戏吗？现在退出则视为游戏失败!";
		Charactor["1-524"] = "当前挑战次数已用完，请购买!";
		Charactor["1-525"] = "据点争夺防守战";
		Charactor["1-526"] = "收取体力成功";
		Charactor["1-527"] = "赠送好友体力";
		Charactor["1-528"] = "暂无体力可领取";
		Charactor["1-529"] = "收到一条好友申请";
		Charactor["1-530"] = "请先选中一个要私聊的对象";
		// 1-531 to 1-533 are the pieces of a private-chat line: 1-531, 1-532, a player name and
		// 1-533 read "你对" plus the name plus "说". The name is supplied by the caller.
		Charactor["1-531"] = "你";
		Charactor["1-532"] = "对";
		Charactor["1-533"] = "说";
		Charactor["1-534"] = "好友数量";
		Charactor["1-535"] = "可领取体力";
		Charactor["1-536"] = "好友数量已达到上限";
		Charactor["1-537"] = "收到一个添加好友申请";
		Charactor["1-538"] = "对方不在线";
		Charactor["1-539"] = "输入玩家ID添加好友";

		Charactor["1-540"] = "国家加成";
		Charactor["1-541"] = "效果:";
		Charactor["1-542"] = "激活条件:";
		// 1-543 takes the count as {0} and the nation or type as {1}, so 3 and 德 give
		// "当前阵容中同时有3个以上德单位兵种". 1-540 to 1-542 label the bonus it describes.
		Charactor["1-543"] = "当前阵容中同时有{0}个以上{1}单位兵种";
		Charactor["1-544"] = "下阵";
		Charactor["1-545"] = "全选队友";
		Charactor["1-546"] = "装甲";
		Charactor["1-547"] = "点击上阵";

		// 1-548 has a space between "VIP" and {0}, so 5 gives "VIP 5开启". 1-728 and 1-779 have no
		// such space.
		Charactor["1-548"] = "VIP {0}开启";
		Charactor["1-549"] = "玩家等级{0}开启";
		Charactor["1-550"] = "该玩家已经是你的好友";
		Charactor["1-551"] = "好友开启等级为";
		Charactor["1-552"] = "角色信息";

		Charactor["1-553"] = "同意";
		Charactor["1-554"] = "收取";
		Charactor["1-555"] = "赠送";
		Charactor["1-556"] = "一键领取";
		Charactor["1-557"] = "全部申请";
		Charactor["1-558"] = "换一批";

		Charactor["1-559"] = "军团币";
		Charactor["1-560"] = "该功能在等级{0}级开启";
		Charactor["1-561"] = "服务器维护中...";
		Charactor["1-562"] = "服务器准备中...";

		Charactor["1-563"] = "留言板";
		Charactor["1-564"] = "军团列表";
		Charactor["1-565"] = "请输入军团名称";
		Charactor["1-566"] = "直接申请";
		Charactor["1-567"] = "军团名";
		Charactor["1-568"] = "军团长";
		Charactor["1-569"] = "人数";
		Charactor["1-570"] = "保存信息";
		Charactor["1-571"] = "申请";
		Charactor["1-572"] = "输入留言内容，最多输入80个字";
		Charactor["1-573"] = "升职";
		Charactor["1-574"] = "降职";
		Charactor["1-575"] = "踢出";
		Charactor["1-576"] = "成员";
		Charactor["1-577"] = "总管";
		Charactor["1-578"] = "副军团长";
		Charactor["1-579"] = "在线";
		Charactor["1-580"] = "下线";
		// The 2-16 range appears in both 1-581 and 1-584. As with 1-11, the figure is wording
		// only, so the two should be reworded together.
		Charactor["1-581"] = "点击输入军团名称(2-16个字)";
		Charactor["1-582"] = "创建军团需要";
		Charactor["1-583"] = "创建军团需要等级";
		Charactor["1-584"] = "军团名字为2-16个字，请重新输入";
		Charactor["1-585"] = "请输入军团宗旨";
		Charactor["1-586"] = "创建军团";

		Charactor["1-587"] = "本日贡献次数";
		Charactor["1-588"] = "贡献了";
		Charactor["1-589"] = "军团经验";
		Charactor["1-590"] = "名字";
		Charactor["1-591"] = "等级";
		Charactor["1-592"] = "职位";
		Charactor["1-593"] = "贡献";
		Charactor["1-594"] = "状态";
		Charactor["1-595"] = "解散军团";
		Charactor["1-596"] = "离开军团";
		Charactor["1-597"] = "军团信息";
		Charactor["1-598"] = "军团战";
		Charactor["1-599"] = "成员列表";
		Charactor["1-600"] = "军团科技";
		Charactor["1-601"] = "对方已经在你的好友申请列表中，请去处理";
		Charactor["1-602"] = "不能添加自己为好友";
		// The space before "+" in 1-604 is part of the value, so 5 gives "全属性 +5%". 1-413 is the
		// bare word without a figure.
		Charactor["1-604"] = "全属性 +{0}%";
		Charactor["1-605"] = "领取 {0} 点体力";
		Charactor["1-606"] = "说明";
		Charactor["1-607"] = "解锁条件";
		Charactor["1-608"] = "已领取";
		Charactor["1-609"] = "获得{0}颗星可获得{1}钻石";
		Charactor["1-610"] = "音乐";
		Charactor["1-611"] = "音效";
		Charactor["1-612"] = "滑屏灵敏度";
		Charactor["1-613"] = "切换账号";
		Charactor["1-614"] = "进阶等级：";
		Charactor["1-615"] = "点击屏幕继续";
		Charactor["1-616"] = "恭喜获得";
		Charactor["1-617"] = "配件升级";
		Charactor["1-618"] = "引导";
		Charactor["1-619"] = "最近登录";
		Charactor["1-620"] = "军团贡献成功";
		// 1-621 and 1-622 place {0} inside full-width brackets with a space on each side, so the
		// player name shows between 【 and 】 with a gap at each end. In 1-621, {1} is the office.
		Charactor["1-621"] = "是否将【 {0} 】 委任为{1}";
		Charactor["1-622"] = "是否将【 {0} 】 踢出军团";
		Charactor["1-623"] = "自身将变为副军团长";
		Charactor["1-624"] = "确定解散军团吗？？\n\r 你当前的贡献将被清空，军团币100%会带入新军团";
		// 1-625 has the same "\n\r" order and doubled question mark as 1-624 and differs only in
		// its first verb.
		Charactor["1-625"] = "确定离开军团吗？？\n\r 你当前的贡献将被清空，军团币100%会带入新军团";
		Charactor["1-626"] = "当前没有申请";
		Charactor["1-627"] = "留言内容不能为空";
		Charactor["1-628"] = "正在开发中，敬请期待！";
		Charactor["1-629"] = "每5分钟只能发表一次留言";
		Charactor["1-630"] = "军团等级";
		// Minutes and seconds arrive as two separate arguments joined by a literal ":". The string
		// does no padding, so 2 and 5 give "等待时间: 2:5" unless the caller passes "02" and "05".
		Charactor["1-631"] = "等待时间: {0}:{1}";
		Charactor["1-632"] = "开始匹配";
		Charactor["1-633"] = "取消匹配";
		Charactor["1-634"] = "点击输入（最多50字）";
		Charactor["1-635"] = "充值";
		// With 30 and 3 this reads "再充值 30元 即可成为VIP3", with the amount and level in the same
		// highlight colour. "[-]" closes the colour opened before the amount. The spaces around
		// {0} are part of the value.
		Charactor["1-636"] = "再充值[F5D660] {0}元 [-]即可成为[F5D660]VIP{1}";
		// In 1-638 to 1-648 the two placeholders sit side by side with nothing between them, so
		// {0} is joined straight onto {1}. For example, "+" and "3" in 1-640 give "每天可购买金币+3次".
		// Keys 1-684, 1-1325, 1-1327, 1-1385, 1-1388 to 1-1395 and 1-1427 follow the same pattern.
		Charactor["1-638"] = "[dedc50]包含VIP{0}{1}[dedc50]以上所有内容";
		Charactor["1-639"] = "累计充值{0}{1}元可获得";
		Charactor["1-640"] = "每天可购买金币{0}{1}次";
		Charactor["1-641"] = "每天可购买体力{0}{1}次";
		Charactor["1-642"] = "每天可挑战竞技场{0}{1}次";
		Charactor["1-643"] = "每天可购买雪地营救战{0}{1}次";
		Charactor["1-644"] = "每天可购买守卫运输线{0}{1}次";
		Charactor["1-645"] = "可购买{0}{1}条科研序列";
		Charactor["1-646"] = "减少科研中心研发时间{0}{1}%";
		Charactor["1-647"] = "减少兵种研发时间{0}{1}%";
		Charactor["1-648"] = "减少兵种休整时间{0}{1}%";
		Charactor["1-649"] = "解锁";
		Charactor["1-650"] = "捐献失败";
		Charactor["1-651"] = "已申请";
		Charactor["1-652"] = "未申请";
		Charactor["1-653"] = "军团ID：";
		Charactor["1-654"] = "您已断开连接";

		Charactor["1-655"] = "您的对手已离开游戏";
		Charactor["1-656"] = "当前游戏已不存在";

		Charactor["1-657"] = "天梯战";
		Charactor["1-658"] = "单人对抗模式";
		Charactor["1-659"] = "多人合作模式";
		// 1-660 has three placeholders, {0}, {1} and {2}. If it goes through string.Format, the
		// caller must pass all three arguments, or formatting throws.
		Charactor["1-660"] = "可获得 [FBDD60]  {0}、{1}{2}";
		Charactor["1-661"] = "令牌";
		Charactor["1-662"] = "领土防卫";
		Charactor["1-663"] = "竞技场";
		Charactor["1-664"] = "道具";
		// DaysPlayModelUI's Awake reads key "665", so under simplified Chinese the daily panel's
		// SystemName comes from 1-665.
		Charactor["1-665"] = "每日副本";
		Charactor["1-666"] = "运输线";
		// 1-667 is the one-placeholder form of 1-660, with the same colour code and the same two
		// spaces before {0}.
		Charactor["1-667"] = "可获得 [FBDD60]  {0}";
		Charactor["1-669"] = "更多玩法";
		Charactor["1-670"] = "该版本暂不开放";
		// 1-671 and 1-777 both wrap a level with 级, so 20 gives "20级开启" and "人物达到20级".
		Charactor["1-671"] = "{0}级开启";
		Charactor["1-672"] = "未加入军团不能在此频道聊天";
		Charactor["1-673"] = "权限不够，不能升职";
		Charactor["1-674"] = "委任失败，总管与副军团长委任名额已满";

		Charactor["1-675"] = "我的积分：{0}";
		// {0} is the points still needed and {1} the rank reached. For example, 120 gives "再获得 120
		// 积分可达 …", with each part in its own colour.
		Charactor["1-676"] = "[A5A5A5]再获得 [F0D501]{0} [A5A5A5]积分可达 [F0D501]{1}";
		Charactor["1-677"] = "军衔奖励";
		Charactor["1-678"] = "奖励规则";
		Charactor["1-679"] = "我的战绩";
		Charactor["1-680"] = "匹配对手";
		Charactor["1-681"] = "1.天梯模式为跨服争霸（你会遇到其他服务器的对手）.\r\n2.需要玩家等级达到21级才能进行天梯模式.\r\n3.战斗结束后，胜利方获得奖励与天梯积分，失败方扣除天梯积分，积分对应相应天梯军衔.\r\n4.赛季奖励在赛季结束后按军衔结算,奖励通过邮件发放.\r\n5.新赛季开始时，所有玩家将根据上赛季军衔重置天梯相应军衔.";
		Charactor["1-682"] = "对战记录";
		// 1-683 wraps {0} in ASCII parentheses after a hyphen, so server 12 reads "(服务器-12)".
		Charactor["1-683"] = "(服务器-{0})";
		Charactor["1-684"] = "[FFEB4A]天梯积分：{0}{1}";
		Charactor["1-685"] = "我的排名：{0}";
		Charactor["1-686"] = "积分：{0}";
		Charactor["1-687"] = "战斗结果";
		Charactor["1-688"] = "天梯积分";
		Charactor["1-689"] = "军衔升级";
		Charactor["1-690"] = "剩余次数: {0}";
		
		Charactor["1-691"] = "普通";
		Charactor["1-692"] = "困难";
		Charactor["1-693"] = "精英";

		Charactor["1-694"] = "金币总量";
		Charactor["1-695"] = "军需总量";
		Charactor["1-696"] = "钢铁总量";
		Charactor["1-697"] = "★沿路跟随三辆运输车保护运输车到达目的地。";
		Charactor["1-698"] = "★运输车会经过三个补给站补给，每个补给站都会遭到敌人袭击。";
		Charactor["1-699"] = "★运输车到达目的地后，战斗胜利，存活的运输车资源将奖励于玩家。";
		Charactor["1-700"] = "★中途运输车被全部摧毁，或者玩家部队全军覆灭，则战斗失败。";
		Charactor["1-701"] = "提示：正在生产中的工厂不会刷新";
		// The level ranges in 1-702 and 1-703, Lv1-Lv3 and Lv3-Lv5, are literal text and take no
		// argument.
		Charactor["1-702"] = "刷新工厂等级：Lv1-Lv3";
		Charactor["1-703"] = "刷新工厂等级：Lv3-Lv5";
		Charactor["1-704"] = "购买工人";
		Charactor["1-705"] = "金币刷新";
		Charactor["1-706"] = "钻石刷新";
		Charactor["1-707"] = "生产";
		Charactor["1-708"] = "生产中...";
		Charactor["1-709"] = "产出";
		Charactor["1-710"] = "花费时间";
		Charactor["1-711"] = "需要工人数";
		Charactor["1-712"] = "雪地营救战";
		Charactor["1-713"] = "★营救被埋伏的友军部队。";
		Charactor["1-714"] = "★友军部队在埋伏圈内遭受源源不断的敌军攻击，直到死亡。";
		Charactor["1-715"] = "★我军部队必须突破敌军防线，消灭所有敌人，确保友军部队有存活，战斗胜利。";
		Charactor["1-716"] = "★友军部队或我军部队全军覆灭，则战斗失败。";
		Charactor["1-717"] = "难度：{0}";
		Charactor["1-718"] = "战力：{0}";
		Charactor["1-719"] = "已选择";
		Charactor["1-720"] = "工人数量不足";
		// 1-721 needs two arguments, the worker's ordinal and the diamond price: 3 and 200 give
		// "购买第3个工人将花费200钻石，是否继续".
		Charactor["1-721"] = "购买第{0}个工人将花费{1}钻石，是否继续";
		Charactor["1-722"] = "工厂刷新完成";
		Charactor["1-723"] = "所有工厂都在生产，无法刷新!";
		Charactor["1-724"] = "未选择好友出战,请选择好友!";
		Charactor["1-725"] = "在友军被歼灭前,摧毁敌人的指挥部,参谋部,军火库。";
		Charactor["1-726"] = "友军被全歼";
		Charactor["1-727"] = "VIP";
		Charactor["1-728"] = "VIP{0}特权礼包";
		Charactor["1-729"] = "一键领取";
		Charactor["1-730"] = "已领取";
		Charactor["1-731"] = "VIP等级不够，不能领取";
		Charactor["1-732"] = "成功领取奖励";
		Charactor["1-733"] = "抢滩保卫战";
		Charactor["1-734"] = "抢滩登陆战";
		Charactor["1-735"] = "[BFBFBF]当前积分：[FDD946]{0}";
		// 1-736 sits in ASCII parentheses and switches colour before every part. {0} is the points
		// still missing and {1} what they unlock. It repeats [BFBFBF] instead of using "[-]" to
		// return to grey.
		Charactor["1-736"] = "([BFBFBF]还差[FDD946]{0}[BFBFBF]积分可解锁[FDD946]{1}[BFBFBF])";
		Charactor["1-737"] = "积分解锁图";
		Charactor["1-738"] = "(积分{0}解锁)";
		Charactor["1-739"] = "★击败抢滩登陆的3波敌军，敌军目标占领我军据点。";
		Charactor["1-740"] = "★我方部队必须组队4名玩家进行保卫战。";
		Charactor["1-741"] = "★我方每位玩家只能生产1个兵种进行战斗，该兵种死亡后才可以生产其他兵种。";
		Charactor["1-742"] = "★生产兵种点数按时间回复，也可以钻石购买。";
		Charactor["1-743"] = "★每消灭一个敌军兵种，都可以获得积分，积分越高，奖励越好。";
		Charactor["1-744"] = "★总积分可以累积进入排行榜，解锁高级兵种。";
		Charactor["1-745"] = "无法与自己私聊";
		Charactor["1-746"] = "VIP已经达到最高级";
		// 1-747 uses the "\n\r" order, as 1-624 does, so it spans two lines.
		Charactor["1-747"] = "消极战斗\n\r本次战斗无收益！";
		// {0} is the diamond cost and {1} the number of build points. 20 and 5 give
		// "是否愿意花费20钻石购买5点造兵点", with the figures highlighted.
		Charactor["1-748"] = "是否愿意花费[FFDD23]{0}[FFFFFF]钻石购买[FFDD23]{1}[FFFFFF]点造兵点";
		// 1-749 takes the current wave and the total, so 2 and 3 give "当前波数：2/3", with the label
		// in yellow and the figures in white.
		Charactor["1-749"] = "[FFDD23]当前波数：[ffffff]{0}/{1}";
		Charactor["1-750"] = "您的数据异常!";
		Charactor["1-751"] = "您所请求的游戏已不存在!";

		Charactor["1-752"] = "兵种类型：";
		Charactor["1-753"] = "重型坦克";
		Charactor["1-754"] = "中型坦克";
		Charactor["1-755"] = "轻型坦克";
		Charactor["1-756"] = "步枪兵";
		Charactor["1-757"] = "冲锋枪兵";
		Charactor["1-758"] = "机枪兵";
		Charactor["1-759"] = "反坦克兵";
		Charactor["1-760"] = "火焰兵";
		Charactor["1-761"] = "重型歼击车";
		Charactor["1-762"] = "中型歼击车";
		Charactor["1-763"] = "减免以下单位伤害";
		// 1-764 and 1-765 differ only in the colour of the bracketed part, green in one and red in
		// the other. With "火力", "+" and "10%" either one gives "火力(+10%)".
		Charactor["1-764"] = "[FFFFFF]{0}[91FF00]({1}{2})";
		Charactor["1-765"] = "[FFFFFF]{0}[FF5B5B]({1}{2})";
		Charactor["1-766"] = "类型:";
		Charactor["1-767"] = "消灭所有对方对手单位。";

		Charactor["1-768"] = "领取奖励";
		Charactor["1-769"] = "连续登录";
		Charactor["1-770"] = "充值返利";
		Charactor["1-771"] = "冲级奖励";
		Charactor["1-772"] = "连续签到送好礼";
		Charactor["1-773"] = "精彩活动";
		Charactor["1-774"] = "活动时间";
		Charactor["1-775"] = "活动内容";
		Charactor["1-776"] = "立即充值";
		Charactor["1-777"] = "人物达到{0}级";
		Charactor["1-778"] = "首充礼包";
		Charactor["1-779"] = "V{0}专属";
		Charactor["1-780"] = "已领取";
		Charactor["1-781"] = "查看";
		Charactor["1-782"] = "未充值";
		Charactor["1-783"] = "今日已签到";
		// 1-784 to 1-786 are the year, month and "to" fragments of a date range, and 1-797 is the
		// day unit. None of them holds a placeholder.
		Charactor["1-784"] = "年";
		Charactor["1-785"] = "月";
		Charactor["1-786"] = "至";
		Charactor["1-787"] = "活动尚未开启";
		// 1-788 highlights the item name in [FFE34A] and then switches to [E8E8E8] for the rest.
		// The level 5 in it is literal.
		Charactor["1-788"] = "兵种进阶5级后会有失败几率，[FFE34A]超能轴承[E8E8E8]可以避免进阶失败。";
		Charactor["1-789"] = "该时间段不能领取";
		Charactor["1-790"] = "点击领取";
		Charactor["1-791"] = "vip等级不够，不能购买";
		Charactor["1-792"] = "体力补给";
		Charactor["1-793"] = "成长计划";
		Charactor["1-794"] = "已购买";
		Charactor["1-795"] = "达到{0}级即可";
		Charactor["1-796"] = "首充翻倍";
		Charactor["1-797"] = "日";
		Charactor["1-798"] = "购买立即获得{0}钻石";
		Charactor["1-799"] = "购买后{0}天内每天可领取";
		Charactor["1-800"] = "立刻购买";
		Charactor["1-801"] = "签到";
		Charactor["1-802"] = "月卡送礼";
		Charactor["1-803"] = "运输线规则";
		Charactor["1-804"] = "小地图(可点击)";
		Charactor["1-805"] = "战场技能";
		Charactor["1-806"] = "选中全部单位";
		// 1-807 and the rule lines after it open a [32FD5D] colour and never close it, so the
		// colour runs to the end of each value.
		Charactor["1-807"] = "胜负判定: [32FD5D]保护运输车到达目的地不被摧毁.";
		Charactor["1-808"] = "抵抗前线规则";
		Charactor["1-809"] = "选中全部装甲单位";
		Charactor["1-810"] = "选中全部士兵单位";
		Charactor["1-811"] = "兵种类型";
		Charactor["1-812"] = "造兵所需点数";
		Charactor["1-813"] = "当前波数";
		Charactor["1-814"] = "造兵点数";
		Charactor["1-815"] = "胜负判定: [32FD5D]保护司令部不被摧毁。";
		Charactor["1-816"] = "造兵规则:[32FD5D]生产兵种需消耗点数,点数通过杀敌增长,最多上阵5个单位。";
		Charactor["1-817"] = "据点争夺防守战规则";
		Charactor["1-818"] = "占旗数量";
		Charactor["1-819"] = "胜负判定: [32FD5D]通过占领据点和消灭对手单位扣除积分，先扣完者为负。";
		Charactor["1-820"] = "造兵规则:[32FD5D]生产兵种需消耗点数,点数通过时间增长,最多上阵5个单位。";
		Charactor["1-821"] = "玩家积分";
		Charactor["1-822"] = "造兵规则:[32FD5D]每位玩家只能生产一个单位进行战斗，造兵点数随时间增长，也可直接购买.";
		Charactor["1-823"] = "胜负判定:[32FD5D]坚守住3波敌军的攻势,我方据点被占则失败.";
		Charactor["1-824"] = "抢滩保卫战规则";
		Charactor["1-825"] = "充值成功";
		Charactor["1-826"] = "修整";
		Charactor["1-827"] = "升阶所需材料不足,请点击材料图标查看材料来源!";
		Charactor["1-828"] = "提交";
		Charactor["1-829"] = "点击跳过";

		Charactor["1-830"] = "游戏公告";
		Charactor["1-831"] = "军团宗旨";
		Charactor["1-832"] = "军团人数";
		Charactor["1-833"] = "点击前往";
		Charactor["1-834"] = "购买&使用";
		Charactor["1-835"] = "密码输入格式错误";
		Charactor["1-836"] = "战车";
		Charactor["1-837"] = "士兵";
		Charactor["1-838"] = "经济";
		Charactor["1-839"] = "耗时";
		Charactor["1-840"] = "需要";
		Charactor["1-841"] = "所有部队";
		Charactor["1-842"] = "暴击伤害";
		Charactor["1-843"] = "暴击伤害";

		Charactor["1-844"] = "主线副本金币产量提升";
		Charactor["1-845"] = "抵抗前线金币产量提升";
		Charactor["1-846"] = "后勤基地资源产量提升";
		Charactor["1-847"] = "休整资源消耗减少";
		Charactor["1-848"] = "休整时间减少";
		Charactor["1-849"] = "加速";
		Charactor["1-850"] = "研发";
		// {0} is the refunded percentage. 50 gives "返还50%资源".
		Charactor["1-851"] = "取消研发，将返还{0}%资源，是否继续？";
		Charactor["1-852"] = "资源不足，无法研发！";
		Charactor["1-853"] = "前置科技未满足，无法研发！";
		Charactor["1-854"] = "研发序列已达到上限！";
		Charactor["1-855"] = "研发中";
		Charactor["1-856"] = "提高VIP等级可以拥有更多的序列，是否立刻前往VIP界面查看?";
		Charactor["1-857"] = "提示";
		Charactor["1-858"] = "研发序列：";
		Charactor["1-859"] = "今日购买次数已达上限！是否前往提升VIP?";

		Charactor["1-860"] = "购买并使用";
		Charactor["1-861"] = "加速研发";
		Charactor["1-862"] = "加速解锁";
		Charactor["1-863"] = "加速升级";
		Charactor["1-864"] = "资源使用";
		Charactor["1-865"] = "研发中：{0}";
		Charactor["1-866"] = "解锁中：{0}";
		Charactor["1-867"] = "升级中：{0}";
		// 1-868 to 1-870 show the label in [64B5F9] and the figure in another colour. 1-870 takes
		// two worker counts, so 3 and 5 give "工人总数: 3/5" with the figures in white.
		Charactor["1-868"] = "[64B5F9]当前每小时产量：[ECD51F]{0}";
		Charactor["1-869"] = "[64B5F9]工人产量: [ECD51F]+{0}%";
		Charactor["1-870"] = "[64B5F9]工人总数: [ffffff]{0}/{1}";
		Charactor["1-871"] = "立即完成";
		Charactor["1-872"] = "升级需耗时:";
		Charactor["1-873"] = "满级产量每小时额外+{0}%";
		// 1-874 highlights both arguments in green, the name as {0} and the new level as {1}, with
		// white text between them.
		Charactor["1-874"] = "恭喜您将[43FFA9]{0}[ffffff]等级升至等级[43FFA9]{1}";
		Charactor["1-875"] = "Lv{0} 升级中";
		// {0} is the per-worker production gain in percent. 10 shows as a green "10%".
		Charactor["1-876"] = "提示：每个工人可提升当前产量[00FF00]{0}%";
		Charactor["1-877"] = "若取消升级会失去升级所花的半数资源，是否确定要取消升级？";
		Charactor["1-878"] = "工人分配成功";
		// 1-879 and 1-907 hold identical text under separate keys. Both wrap the item name {0} in
		// full-width brackets.
		Charactor["1-879"] = "使用【{0}】成功";
		Charactor["1-880"] = "{0}每小时产量";
		Charactor["1-881"] = "额外奖励";
		Charactor["1-882"] = "{0}每小时产量额外增加";
		Charactor["1-883"] = "抢滩积分从抢滩保卫战中获得，是否立即前往？";
		Charactor["1-884"] = "令牌从抵抗前线中获得，是否立即前往？";
		Charactor["1-885"] = "军团币从军团中获得，是否立即前往？";
		Charactor["1-886"] = "香烟从天梯中获得，是否立即前往？";
		Charactor["1-887"] = "尚未充值，是否前往充值页面？";
		Charactor["1-888"] = "抢滩积分";

		Charactor["1-889"] = "研发成功";
		Charactor["1-890"] = "需要资源：";
		Charactor["1-891"] = "研发时长：";
		Charactor["1-892"] = "剩余时间：";
		Charactor["1-893"] = "火箭炮";
		Charactor["1-894"] = "资源";
		Charactor["1-895"] = "消耗品";
		Charactor["1-896"] = "批量使用";
		Charactor["1-897"] = "使用数量";
		Charactor["1-898"] = "总计：{0}";
		// 1-899 and 1-903 are red-tinted forms of 1-898 and 1-902 and take the same {0}. Keep all
		// four in step when rewording.
		Charactor["1-899"] = "[FD8787]总计：{0}已超过需求";
		Charactor["1-900"] = "需求时间：{0}";
		Charactor["1-901"] = "[FD8787]已超过";
		Charactor["1-902"] = "时间总计：{0}";
		Charactor["1-903"] = "[FD8787]时间总计：{0}已超过需求";
		Charactor["1-904"] = "可研发";
		Charactor["1-905"] = "加速休整";
		Charactor["1-906"] = "休整中：{0}";
		Charactor["1-907"] = "使用【{0}】成功";
		// 1-908 joins the unit word and the percentage: 坦克 and 20 give "坦克攻击-20%", where the minus
		// sign is part of the value.
		Charactor["1-908"] = "{0}攻击-{1}%";
		Charactor["1-909"] = "恭喜您将[43FFA9]{0}[ffffff]研发成功,请立即前往领取!";
		Charactor["1-910"] = "【{0}】休整成功!";
		Charactor["1-911"] = "前置兵种未满足，无法研发！";
		Charactor["1-912"] = "战斗损耗：";
		Charactor["1-913"] = "[FFD07D]休整中";
		Charactor["1-914"] = "阵容中部分兵种耐久度/疲劳军团长值下降而导致攻击力下降需要进行休整,是否继续战斗?";
		Charactor["1-915"] = "收件人";
		Charactor["1-916"] = "输入名字";
		Charactor["1-917"] = "输入标题";
		Charactor["1-918"] = "输入邮件内容";
		Charactor["1-919"] = "系统";
		Charactor["1-920"] = "收藏";
		Charactor["1-921"] = "写信";
		Charactor["1-922"] = "全体军团成员";
		Charactor["1-923"] = "权限不够，不能全军团发信";
		Charactor["1-924"] = "请输入收件人名字！";
		Charactor["1-925"] = "请输入主题！";
		Charactor["1-926"] = "请输入邮件内容！";

		Charactor["1-927"] = "点击图标查看掉落详情";
		Charactor["1-928"] = "{0}不足,无法解锁！";
		Charactor["1-929"] = "兵种相克关系";
		Charactor["1-930"] = "守卫运输线";
		Charactor["1-931"] = "我的部队";
		Charactor["1-932"] = "据点";
		Charactor["1-933"] = "军团成员";
		Charactor["1-934"] = "进攻";
		Charactor["1-935"] = "留言";
		Charactor["1-936"] = "全军团发信";
		Charactor["1-937"] = "建筑捐献";
		Charactor["1-938"] = "护甲胜场";
		Charactor["1-939"] = "护甲败场";
		Charactor["1-940"] = "研发进度";
		Charactor["1-941"] = "军团荣誉";
		Charactor["1-942"] = "攻打据点数";
		Charactor["1-943"] = "攻打军团数";
		Charactor["1-944"] = "当前排名";
		Charactor["1-945"] = "历史最高排名";
		Charactor["1-946"] = "摧毁领地数";
		Charactor["1-947"] = "成员信息";
		Charactor["1-948"] = "个人信息";
		Charactor["1-949"] = "所属军团:";
		Charactor["1-950"] = "目的地:";
		Charactor["1-951"] = "上阵单位";
		Charactor["1-952"] = "召回";
		Charactor["1-953"] = "加速行军";
		Charactor["1-954"] = "提示:只能加速行军1次";
		Charactor["1-955"] = "据点信息";
		Charactor["1-956"] = "已满足研发条件";
		Charactor["1-957"] = "中断研发";
		Charactor["1-958"] = "对战记录";
		Charactor["1-959"] = "战斗胜利";
		Charactor["1-960"] = "战斗失败";
		Charactor["1-961"] = "被摧毁单位";
		Charactor["1-962"] = "获得道具";
		Charactor["1-963"] = "军团获得";
		Charactor["1-964"] = "将随机获得其中一项物品";
		// The spaces around {0} in 1-965 belong to the value, so 50 gives "是否花费 50 钻石
		// 购买所缺材料并进行升级?", with the figure in gold.
		Charactor["1-965"] = "是否花费 [FFEA43]{0} 钻石 [FFFFFF]购买所缺材料并进行升级?";
		Charactor["1-966"] = "勾选出征部队";
		Charactor["1-967"] = "出征队列";
		Charactor["1-968"] = "阵亡";
		Charactor["1-969"] = "出征中";
		Charactor["1-970"] = "休整中";
		Charactor["1-971"] = "指挥中心";
		Charactor["1-972"] = "火力阵地";
		Charactor["1-973"] = "城防中心";
		Charactor["1-974"] = "雷达站";
		Charactor["1-975"] = "领地耐久:";

		Charactor["1-977"] = "升级进度:";
		Charactor["1-978"] = "进驻人数:";
		Charactor["1-979"] = "进驻";
		Charactor["1-980"] = "捐献";
		Charactor["1-981"] = "修理";
		Charactor["1-982"] = "捐献资源可升级建筑";
		Charactor["1-983"] = "军团护甲:";
		Charactor["1-984"] = "军团火力:";

		Charactor["1-985"] = "打折";
		Charactor["1-986"] = "邮件发送成功";
		Charactor["1-987"] = "请先领取奖励！";
		Charactor["1-988"] = "火力升级等级已达上限";
		Charactor["1-989"] = "护甲升级等级已达上限";
		Charactor["1-990"] = "生命升级等级已达上限";

		Charactor["1-991"] = "附件未领取，是否继续删除";
		Charactor["1-992"] = "未选中邮件";

		// 1-993 and 1-994 begin with three "\n". They are part of the value and push the sentence
		// down inside its label, so trimming them moves the text.
		Charactor["1-993"] = "\n\n\n成为VIP会员，即可享受丰富的游戏特权和超值会员福利!";
		Charactor["1-994"] = "\n\n\nVIP已经达到最高级";
		Charactor["1-995"] = "MAX";
		// In 1-996 the "[-]" ends the [FFE44E] highlight before the closing parenthesis, and the
		// three box names are set in [2EFFC2].
		Charactor["1-996"] = "(所获[2EFFC2]B阶进阶箱,A阶进阶箱,S阶进阶箱[ffffff]将直接进入[FFE44E]军团仓库[-])";
		Charactor["1-997"] = "军团仓库拥有";
		Charactor["1-998"] = "攻击倒计时";
		Charactor["1-999"] = "攻击反叛军基地";
		Charactor["1-1000"] = "攻击敌军军团基地";
		Charactor["1-1001"] = "保护倒计时";
		Charactor["1-1002"] = "当前您的部队正在出征中,无法出战!";
		Charactor["1-1003"] = "将花费";
		// {0} is the diamond cost. The number of attempts bought is fixed at 1 in the text itself.
		Charactor["1-1004"] = "将花费钻石 {0}购买[ffff00]1[ffffff]次挑战次数,是否继续?";
		// 1-1005 to 1-1007 take the VIP level as {0} and the daily count as {1}, so 3 and 2 in
		// 1-1005 give "VIP3每日可以购买守卫运输线2次,是否立刻前往VIP界面查看?", with both figures in yellow.
		Charactor["1-1005"] = "[ffff00]VIP{0}[ffffff]每日可以购买守卫运输线[ffff00]{1}[ffffff]次,是否立刻前往VIP界面查看?";
		Charactor["1-1006"] = "[ffff00]VIP{0}[ffffff]每日可以购买雪地营救战[ffff00]{1}[ffffff]次,是否立刻前往VIP界面查看?";
		Charactor["1-1007"] = "[ffff00]VIP{0}[ffffff]每日可以挑战竞技场[ffff00]{1}[ffffff]次,是否立刻前往VIP界面查看?";
		Charactor["1-1008"] = "限时";
		Charactor["1-1009"] = "今日可购买{0}次";
		// 1-1010 shows a range with an ASCII hyphen, so 1 and 5 give "1-5个".
		Charactor["1-1010"] = "{0}-{1}个";
		Charactor["1-1011"] = "暂无商品，敬请期待";
		Charactor["1-1012"] = "售罄/已下架";
		Charactor["1-1013"] = "购买数量已达上限";
		// 1-1014 takes two refresh counts, so 2 and 5 give "本日剩余刷新次数 2/5".
		Charactor["1-1014"] = "本日剩余刷新次数 {0}/{1}";
		Charactor["1-1015"] = "(剩余{0}";
		Charactor["1-1016"] = "香烟";
		Charactor["1-1017"] = "是否花费 [FFEA43]{0}钻石[FFFFFF]购买";
		// The leading space of 1-1018 belongs to the value, and 1-1017 has none.
		Charactor["1-1018"] = " 是否花费 [FFEA43]{0}钻石[FFFFFF]刷新商店";
		Charactor["1-1019"] = "货币不足，无法购买";
		Charactor["1-1020"] = "售罄";
		Charactor["1-1021"] = "您今日的挑战次数已用完,明天再来吧!";
		Charactor["1-1022"] = "[ffcc00]VIP{0}[ffffff]可以购买第[ffcc00]{1}[ffffff]条研发序列，是否立刻前往VIP界面查看";
		Charactor["1-1023"] = "是否花费[FFEA43]{0}钻石[FFFFFF]购买第[ffcc00]{1}[ffffff]序列？";
		Charactor["1-1024"] = "当前军队已在回来的路上，无法召回";
		// 1-1025, 1-1047, 1-1054, 1-1062 and 1-1063 close the diamond colour with "[-]", while
		// 1-1017 and 1-1023 switch back with [FFFFFF] instead.
		Charactor["1-1025"] = "召回军队将花费[FFEA43]{0}[-]钻石，是否召回?";
		Charactor["1-1026"] = "部队在战斗过程中无法召回";
		Charactor["1-1027"] = "立即休整";
		Charactor["1-1028"] = "轻";
		// 1-1028 to 1-1031 are one-character unit-class tags. 1-1029 shares its character with
		// 1-243 under a different meaning.
		Charactor["1-1029"] = "中";
		Charactor["1-1030"] = "重";
		Charactor["1-1031"] = "兵";
		Charactor["1-1032"] = "出征队列不得为空";
		Charactor["1-1033"] = "点击输入军团缩略名(3个英文或数字)";
		Charactor["1-1034"] = "军团缩略名为(3个英文或数字)，請重新輸入";
		Charactor["1-1035"] = "参加军团战必须先拥有军团";
		Charactor["1-1036"] = "修理消耗:";
		Charactor["1-1037"] = "军团领地";
		Charactor["1-1038"] = "稀有金属不足,无法捐献";
		Charactor["1-1039"] = "您的军团领地耐久已满，无法修理";
		Charactor["1-1040"] = "当前建筑等级已达上限，无法捐献";
		Charactor["1-1041"] = "输入留言内容";
		Charactor["1-1042"] = "留言内容不得少于{0}字符";
		Charactor["1-1043"] = "进攻方";
		Charactor["1-1044"] = "防守方";
		Charactor["1-1045"] = "您当前处于进驻状态，无法出战";
		Charactor["1-1046"] = "军团损失";
		Charactor["1-1047"] = "是否花费[FFEA43]{0}[-]钻石，提升50%行军速度";
		Charactor["1-1048"] = "部队在战斗过程中无法加速";
		Charactor["1-1049"] = "部队移动加速成功";
		Charactor["1-1050"] = "部队开始召回";
		Charactor["1-1051"] = "恭喜获得以下物品";
		Charactor["1-1052"] = "出战目标不存在";
		Charactor["1-1053"] = "部队已出征";
		Charactor["1-1054"] = "是否花费[FFEA43]{0}[-]钻石，立即完成休整";
		Charactor["1-1055"] = "被攻陷时损失减少:";
		Charactor["1-1056"] = "驻扎";
		Charactor["1-1057"] = "领地经验:";
		Charactor["1-1058"] = "进驻后10分钟内无法召回是否进驻?";
		Charactor["1-1059"] = "恭喜您将军团领地升到了{0}级";
		Charactor["1-1060"] = "恭喜您将{0}升到了{1}级";
		Charactor["1-1061"] = "{0}得到了{1}经验";
		Charactor["1-1062"] = "您的稀有金属不足,是否花费[FFEA43]{0}[-]钻石进行维修";
		Charactor["1-1063"] = "您是否花费[FFEA43]{0}[-]钻石捐献";
		Charactor["1-1064"] = "本月累计签到{0}天";
		Charactor["1-1065"] = "军团战况";
		Charactor["1-1066"] = "所属服务器";

		Charactor["1-1069"] = "只要花费[33cc33]{0}[ffffff]钻石，达到等级后总共可获得[3399ff]{1}[ffffff]钻石返还！";
		Charactor["1-1070"] = "(vip{0}及以上玩家可购买)";
		Charactor["1-1071"] = "七日登录";
		Charactor["1-1072"] = "连续登录七天，即可获得";
		Charactor["1-1073"] = "返回";
		Charactor["1-1074"] = "继续购买";
		Charactor["1-1075"] = "第{0}天";
		Charactor["1-1076"] = "累计登录";
		Charactor["1-1077"] = "昵称中存在非法字符";
		Charactor["1-1078"] = "--即送";
		Charactor["1-1079"] = "首充任意金额";
		Charactor["1-1080"] = "今日已领取";
		Charactor["1-1081"] = "军团长名";
		// The hours here and the 60 points in 1-1083 are literal text in two keys shown together.
		// Changing one without the other makes them disagree.
		Charactor["1-1082"] = "每天[48f5f5]12-14[ffffff]点，[48f5f5]18-20[ffffff]点";
		Charactor["1-1083"] = "均可领取[ffcc00]60[ffffff]点体力";
		Charactor["1-1084"] = "(有效期内仅限购买一次)";
		Charactor["1-1085"] = "购买后1个月内每日可领取{0}";

		Charactor["1-1086"] = "坦克";
		Charactor["1-1087"] = "自行火炮";
		Charactor["1-1088"] = "留言已发送";

		Charactor["1-1089"] = "军团战报名";
		Charactor["1-1090"] = "报名";
		Charactor["1-1091"] = "报名截止时间";
		Charactor["1-1092"] = "所在军团已加入军团战,战斗将于次日零点开始";
		Charactor["1-1093"] = "报名时间已过";
		Charactor["1-1094"] = "报名时间未到";
		Charactor["1-1095"] = "您的军团还没有报名军团战，请让您的军团长报名参加军团战";
		Charactor["1-1096"] = "当前无法报名";
		Charactor["1-1097"] = "当前军团战赛季已结束，请返回主城";
		Charactor["1-1098"] = "当前军团战赛季已结束";
		Charactor["1-1099"] = "军团损失";
		Charactor["1-1100"] = "将获得其中所有物品";
		Charactor["1-1101"] = "限购{0}次";
		Charactor["1-1102"] = "获得军功";
		Charactor["1-1103"] = "战斗状态下无法进驻/召回";
		Charactor["1-1104"] = "战斗状态下无法修理";
		Charactor["1-1105"] = "修理厂";
		Charactor["1-1106"] = "首次修改昵称免费";
		Charactor["1-1107"] = "在线领取";
		Charactor["1-1108"] = "领取";
		Charactor["1-1109"] = "物品使用成功";
		Charactor["1-1110"] = "到达时间";
		Charactor["1-1111"] = "小助手";
		Charactor["1-1112"] = "游戏设置";

		Charactor["1-1113"] = "跨装置设定";
		Charactor["1-1114"] = "[FFFB8E][绑定后][-]可在其他装置上使用此账号";
		Charactor["1-1115"] = "使用[FFFB8E][已绑定][-]帐号进行游戏";
		Charactor["1-1116"] = "更改语言要重启游戏，是否更改";
		Charactor["1-1117"] = "兵种升级材料";
		Charactor["1-1118"] = "主城";
		Charactor["1-1119"] = "额外赠送";
		Charactor["1-1120"] = "群发邮件";
		Charactor["1-1121"] = "";
		Charactor["1-1122"] = "此领地正处于保护中，无法被攻击!";
		Charactor["1-1123"] = "单位进入区域占领";
		Charactor["1-1124"] = "命令士兵到达此处";
		
		// 1-1125 to 1-1137 are long help paragraphs with no placeholder and no line-break escapes,
		// so a label showing them must wrap the text itself.
		Charactor["1-1125"] = "地图上分布着5种不同形态的战略资源点，分别是野外兵工厂、矿石精炼厂、叛军基地、武器配件厂、遗弃修理厂等，大地图等级越高，战略资源点等级也会越高，产出的资源也越好。";

		Charactor["1-1126"] = "稀有金属";
		Charactor["1-1127"] = "稀有金属是军团战独有的一种资源，玩家通过攻打战略资源点可以获得稀有金属，稀有金属可以用于军团据点升级和军团据点修理。";
		
		Charactor["1-1128"] = "军功";
		Charactor["1-1129"] = "军功是玩家在军团战中行为的一个积累分数，主要用于玩家个人排名。玩家通过攻打战略资源点、攻打军团据点、升级或修理军团建筑可以获得相应的军功。";

		// 1-1130 has no label key beside it, unlike the 1-1126/1-1127 and 1-1128/1-1129 pairs.
		// 1-941 holds the matching title.
		Charactor["1-1130"] = "军团荣誉是证明军团实力的一个分数，主要用于军团赛季排行，每个赛季开始军团拥有初始的军团荣誉，攻打其他军团或被其他军团攻打时会增加或损失军团荣誉。";

		Charactor["1-1131"] = "所有的当前军团玩家拥有共同的军团建筑，包括：指挥中心、火力阵地、城防中心、雷达站四个建筑，分别可以提升我方军团建筑的耐久、火力、护甲、暴击率四个属性，指挥中心可以修理。";

		Charactor["1-1132"] = "军团战以赛季为单位，大地图上分布着各军团据点和各种战略资源点，玩家以个人为单位驻扎在所属的军团据点中。在地图上进行资源采集和军团抗衡。";
	
		Charactor["1-1133"] = "玩家以个人为单位可以对据点进行驻扎保护，驻扎的玩家数量会提升军团基地的火力、护甲、暴击率和减少被攻陷时的仓库损失、但进驻的玩家在规定时间内无法行动。";

		Charactor["1-1134"] = "玩家通过捐献稀有金属或钻石可以提升建筑等级，增加军团的耐久、火力、护甲、暴击率等属性。";

		Charactor["1-1135"] = "玩家通过捐献稀有金属或钻石可以修复自家军团据点的耐久度。";

		Charactor["1-1136"] = "玩家在军团据点内的部队就是你在兵营中的部队数量和等级，玩家进攻战略资源点或其他军团据点的时候可以选择1个或多个部队进行出击，部队数量越多攻击力越高则战斗力越强。";

		Charactor["1-1137"] = "赛季结束后按照排名次序发放奖励。";
		
		Charactor["1-1138"] = "该单位已上阵";
		Charactor["1-1139"] = "回复";

		Charactor["1-1140"] = "更多";
		Charactor["1-1141"] = "我们需要更多资源";
		
		Charactor["1-1142"] = "可获得下列全部物品";
		// 1-1143 puts a space on each side of {0}, so 100 gives "累计充值达到 100 元 可获得". 1-1231 is the
		// spending form with the same spacing.
		Charactor["1-1143"] = "累计充值达到 {0} 元 可获得";
		Charactor["1-1144"] = "累计充值";
		Charactor["1-1145"] = "等待";

		Charactor["1-1146"] = "等级{0}";
		Charactor["1-1147"] = "升阶材料:";
		Charactor["1-1148"] = "个";
		Charactor["1-1149"] = "购买任何数额的钻石得到奖励";
		Charactor["1-1150"] = "全选";
		Charactor["1-1151"] = "已充值";
		Charactor["1-1152"] = "请选择要切换的服务器";
		Charactor["1-1153"] = "账户中心";
		Charactor["1-1154"] = "开始新游戏";
		Charactor["1-1155"] = "切换服务器";
		Charactor["1-1156"] = "Facebook分享";
		Charactor["1-1157"] = "客服中心";
		Charactor["1-1158"] = "超值活动";
		Charactor["1-1159"] = "当前";
		Charactor["1-1160"] = "请选择服务器";
		Charactor["1-1161"] = "购买中";

		Charactor["1-1162"] = "是否花费[FFEA43]{0}[-]钻石，立刻完成研发?";
		Charactor["1-1163"] = "剩余天数：[ffff00]{0}天";
		Charactor["1-1164"] = "重复购买可无限续期月卡";
		Charactor["1-1165"] = "游戏版本有更新，请重启游戏更新。";
		Charactor["1-1166"] = "游戏初始化失败，请重试。";
		Charactor["1-1167"] = "资源加载中...";
		Charactor["1-1168"] = "[FFD62B]活跃度：[-]{0}";
		Charactor["1-1169"] = "属性";
		Charactor["1-1170"] = "配件";
		Charactor["1-1171"] = "炮弹";
		Charactor["1-1172"] = "装甲";
		Charactor["1-1173"] = "引擎";
		Charactor["1-1174"] = "炮塔";
		Charactor["1-1175"] = "炮管";
		Charactor["1-1176"] = "底盘";
		Charactor["1-1177"] = "枪械";
		Charactor["1-1178"] = "头盔";
		Charactor["1-1179"] = "军服";
		Charactor["1-1180"] = "手套";
		Charactor["1-1181"] = "子弹";
		Charactor["1-1182"] = "绷带";
		Charactor["1-1183"] = "进阶所需配件等级";
		// 1-1184 and 1-1185 hold the draw counts 1 and 10 as literal text, unlike 1-173, which
		// takes its count as {0}.
		Charactor["1-1184"] = "投1次";
		Charactor["1-1185"] = "投10次";

		Charactor["1-1186"] = "免费";
		// {0} is the free draws available and {1} the total, so 1 and 3 give "免费次数: 1/3".
		Charactor["1-1187"] = "免费次数: {0}/{1}";

		Charactor["1-1188"] = "普通抽奖";
		Charactor["1-1189"] = "高级抽奖";
		// {0} is the draws still needed before the guarantee, so 4 gives "再投4次,必得兵种碎片".
		Charactor["1-1190"] = "再投[37D077]{0}[-]次,必得兵种碎片";
		// 1-1191 opens [FFE765] twice and closes each with "[-]". 5 gives "再投5次,必得三星或三星以上兵种", with
		// the figure and the first "三星或" highlighted.
		Charactor["1-1191"] = "再投[FFE765]{0}[-]次,必得[FFE765]三星或[-]三星以上兵种";

		Charactor["1-1192"] = "{0} 免费";
		Charactor["1-1193"] = "本次,必得兵种";
		Charactor["1-1194"] = "本次,必得[FFE765]四星[-]以上兵种";
		Charactor["1-1195"] = "抽奖";
		Charactor["1-1196"] = "重置";
		Charactor["1-1197"] = "当前关卡";

		Charactor["1-1198"] = "历史最高通关数小于6关无法扫荡";
		Charactor["1-1199"] = "当前关卡无法扫荡";
		Charactor["1-1200"] = "当前关卡无法重置";

		Charactor["1-1201"] = "玩法说明";
		Charactor["1-1202"] = "你曾挑战通过至{0}关";
		// 1-1203 and 1-1204 highlight the stage in [FFC632]. 1-1204 also takes the VIP level as
		// {1}, so 30 and 4 give "强化扫荡,可扫荡至第30关(VIP4)".
		Charactor["1-1203"] = "[7BFFFF]普通扫荡,可扫荡至第[-][FFC632]{0}[-][7BFFFF]关";
		Charactor["1-1204"] = "[7BFFFF]强化扫荡,可扫荡至第[-][FFC632]{0}[-][7BFFFF]关[FFC632](VIP{1})";
		Charactor["1-1205"] = "普通扫荡";
		Charactor["1-1206"] = "强力扫荡";
		Charactor["1-1207"] = "{0}后可再次挑战";
		Charactor["1-1208"] = "挑战在冷却中，请稍后再试";

		Charactor["1-1209"] = "[64B5F9]军需库存: [ECD51F]{0}";
		Charactor["1-1210"] = "[64B5F9]钢铁库存: [ECD51F]{0}";
		Charactor["1-1211"] = "领取库存";
		Charactor["1-1212"] = "[ECD51F](VIP增加领取次数)";
		// The space after the colour code and the two spaces after "[-]" are part of the value.
		// With 2 and 5 this reads "剩余领取次数:  2/5".
		Charactor["1-1213"] = "[64B5F9] 剩余领取次数:[-]  {0}/{1}";
		Charactor["1-1214"] = "{0} [64B5F9]后可领取";

		Charactor["1-1215"] = "今日资源领取次数已用尽";
		Charactor["1-1216"] = "资源领取在冷却中";
		Charactor["1-1217"] = "重置工人";
		Charactor["1-1218"] = "经验 +{0}";

		Charactor["1-1219"] = "护甲类型：";
		Charactor["1-1220"] = "布甲";
		Charactor["1-1221"] = "轻甲";
		Charactor["1-1222"] = "中甲";
		Charactor["1-1223"] = "重甲";

		Charactor["1-1224"] = "活动描述";
		Charactor["1-1225"] = "商城购买";
		Charactor["1-1226"] = "礼包购买";

		Charactor["1-1227"] = "24小时登录奖励";
		// In 1-1228 a space follows the yellow code, so the argument appears after a gap following
		// "24小时即可领取".
		Charactor["1-1228"] = "24小时即可领取[ffff00] {0}";

		Charactor["1-1229"] = "累计消费";
		Charactor["1-1230"] = "活动倒计时";
		Charactor["1-1231"] = "累计消费达到 {0} 钻石 可获得";
		Charactor["1-1232"] = "已消费";
		Charactor["1-1233"] = "很遗憾，活动已经过期";
		Charactor["1-1234"] = "尚未开始";
		Charactor["1-1235"] = "可补签";
		Charactor["1-1236"] = "成长基金";
		Charactor["1-1237"] = "战力提升";
		Charactor["1-1238"] = "收集活动";

		Charactor["1-1239"] = "是否花费{0}钻石，补签?";
		Charactor["1-1240"] = "第{0}天福利";
		Charactor["1-1241"] = "补签次数已达到上限";
		// 1-1242 to 1-1248 spell the days one to seven on consecutive keys, while 1-1075 and
		// 1-1240 take the day as {0}. For example, 3 in 1-1240 gives "第3天福利".
		Charactor["1-1242"] = "第一天";
		Charactor["1-1243"] = "第二天";
		Charactor["1-1244"] = "第三天";
		Charactor["1-1245"] = "第四天";
		Charactor["1-1246"] = "第五天";
		Charactor["1-1247"] = "第六天";
		Charactor["1-1248"] = "第七天";

		Charactor["1-1249"] = "登录福利";
		Charactor["1-1250"] = "钻石抢购";
		Charactor["1-1251"] = "一元抢购";

		Charactor["1-1252"] = "登录奖励";
		Charactor["1-1253"] = "完成第{0}天福利";
		Charactor["1-1254"] = "完成商店评分";
		Charactor["1-1255"] = "奖励";
		Charactor["1-1256"] = "超值折扣大礼包，还等什么赶快抢购吧！";
		Charactor["1-1257"] = "现价";
		Charactor["1-1258"] = "原价";
		// 1-1259 takes a bare number and adds the percent sign itself, so 500 gives
		// "购买每日一元礼包，礼包福利价值高达500%".
		Charactor["1-1259"] = "购买每日一元礼包，礼包福利价值高达{0}%";
		// In 1-1260, {0} comes before a literal " = " and {1} is the diamond figure, so 60 as {1}
		// ends the text with "奖励价值60钻石".
		Charactor["1-1260"] = "{0} = 奖励价值{1}钻石";
		Charactor["1-1261"] = "加入一个军团";
		Charactor["1-1262"] = "竞技场挑战次数";
		Charactor["1-1263"] = "进阶次数";
		Charactor["1-1264"] = "抵抗前线次数";
		Charactor["1-1265"] = "雪地营救挑战次数";
		Charactor["1-1266"] = "天梯挑战次数";
		Charactor["1-1267"] = "已过期";
		Charactor["1-1268"] = "战力达到{0}";
		Charactor["1-1269"] = "收集{0}";
		Charactor["1-1270"] = "月卡";
		Charactor["1-1271"] = "周卡";
		Charactor["1-1272"] = "每日奖励";
		Charactor["1-1273"] = "尊享卡";
		Charactor["1-1274"] = "提示:连续签到中断会重置进度";
		Charactor["1-1275"] = "提示:每日00:00重置补签价格，每月1日00:00重置补签次数";
		Charactor["1-1276"] = "剩余补签/最大次数:{0}/{1}";
		Charactor["1-1277"] = "提示:当日未完成的任务、未领取的奖励、未购买的商品将于次日00:00后作废";
		Charactor["1-1278"] = "七日福利";

		Charactor["1-1279"] = "未完成";
		Charactor["1-1280"] = "回收获得";
		Charactor["1-1281"] = "回收";
		Charactor["1-1282"] = "[FDB860]提示:[-][BFBFBF] 回收后兵种等级及配件等级均为1级，兵种进阶等级不变!";
		// With 3 and 50 this reads "VIP3以下将返还50%财资和资源!", with each argument in the orange
		// highlight. The "%" is literal text.
		Charactor["1-1283"] = "[FDB860]VIP{0}[-][BFBFBF]以下将返还[FDB860]{1}%[-][BFBFBF]财资和资源!";
		Charactor["1-1284"] = "兵种等级大于1级才可被回收!";
		Charactor["1-1285"] = "上阵兵种无法被回收!";
		
		Charactor["1-1286"] = "抽奖";
		Charactor["1-1287"] = "我要变强";
		Charactor["1-1288"] = "暂未开放";

		Charactor["1-1289"] = "我要升级";
		Charactor["1-1290"] = "我要钻石";
		Charactor["1-1291"] = "我要资源";
		Charactor["1-1292"] = "我要兵种";

		Charactor["1-1293"] = "我要香烟";
		Charactor["1-1294"] = "我要令牌";
		Charactor["1-1295"] = "我要军团币";
		Charactor["1-1296"] = "我要图纸";

		// 1-1297 and 1-1298 repeat 1-1294 and 1-1295 under separate keys. In the same way, 1-1403
		// to 1-1405 repeat 1-1286, 1-1287 and 1-635.
		Charactor["1-1297"] = "我要令牌";
		Charactor["1-1298"] = "我要军团币";

		Charactor["1-1299"] = "花费钻石购买体力";
		Charactor["1-1300"] = "完成任务获得体力";

		Charactor["1-1301"] = "完成守卫运输线可获得金币";
		Charactor["1-1302"] = "竞技场排名每日可获得金币";
		Charactor["1-1303"] = "完成任务可获得金币";

		Charactor["1-1304"] = "充值可获得钻石，周卡、月卡、终身卡还有更多优惠";
		Charactor["1-1305"] = "完成主线任务可获得钻石";
		Charactor["1-1306"] = "完成副本任务可获得少量钻石";

		Charactor["1-1307"] = "完成抵抗前线可获得军需";
		Charactor["1-1308"] = "后勤基地可产出军需";
		Charactor["1-1309"] = "完成主线任务可获得军需";

		Charactor["1-1310"] = "完成抵抗前线可获得钢铁";
		Charactor["1-1311"] = "后勤基地可产出钢铁";
		Charactor["1-1312"] = "完成主线任务可获得钢铁";

		Charactor["1-1313"] = "天梯战可获得大量香烟";
		Charactor["1-1314"] = "抢滩保卫战可获得大量香烟";

		Charactor["1-1315"] = "通关普通副本可获得配件";
		Charactor["1-1316"] = "利用道具可换取配件";

		Charactor["1-1317"] = "通关精英副本可获得图纸";
		Charactor["1-1318"] = "利用道具换取图纸";

		Charactor["1-1319"] = "挑战竞技场可以获得令牌";
		Charactor["1-1320"] = "挑战雪地营救战可以获得令牌";
		Charactor["1-1321"] = "挑战运输线可以获得令牌";

		Charactor["1-1322"] = "捐献军团贡献可以获得军团币";
		Charactor["1-1323"] = "参加军团战可以获得军团币";
		
		Charactor["1-1324"] = "战斗失败不会扣除体力";
		Charactor["1-1325"] = "每天增加后勤基地领取{0}{1}次";
		Charactor["1-1326"] = "抵抗前线完美扫荡";
		Charactor["1-1327"] = "兵种回收获得{0}{1}%材料";
		Charactor["1-1328"] = "每24小时可选择领取上方任意一种图纸奖励";
		Charactor["1-1329"] = "兵种相克";
		Charactor["1-1330"] = "网络连接异常，请重新尝试";
		Charactor["1-1331"] = "资源正在更新中...";
		Charactor["1-1332"] = "钻石不足，请前去充值！";
		
		Charactor["1-1333"] = "游客账号";
		// 1-1334 to 1-1340 run Monday to Sunday on consecutive keys. System.DayOfWeek numbers
		// Sunday as 0 and Monday as 1, so a key built from that value must be shifted to start at
		// Monday.
		Charactor["1-1334"] = "周一";
		Charactor["1-1335"] = "周二";
		Charactor["1-1336"] = "周三";
		Charactor["1-1337"] = "周四";
		Charactor["1-1338"] = "周五";
		Charactor["1-1339"] = "周六";
		Charactor["1-1340"] = "周日";
		
		// 1-1341 formats two counts after an ASCII colon, so 1 and 3 give "挑战次数:1/3". 1-1362
		// follows the same pattern with a full-width colon.
		Charactor["1-1341"] = "挑战次数:{0}/{1}";
		Charactor["1-1342"] = "3日";
		Charactor["1-1343"] = "5日";

		Charactor["1-1344"] = "我方允许上阵：";
		Charactor["1-1345"] = "排行奖励:";
		Charactor["1-1346"] = "火线突击";
		Charactor["1-1347"] = "1.每天挑战不同的敌军，友军与出兵限制也会随之变化.\r\n2.战斗胜利时间越短,难度越高,积分则越高.\r\n3.每周一00:00根据积分排名发放奖励，并且重置积分、与排名、宝箱奖励.\r\n4.战败不计次数、无积分、无战斗胜利奖励.";

		Charactor["1-1348"] = "[FFC55F]任意类型[-]进入战场.";
		Charactor["1-1349"] = "您当前阵容中存在今日无法上场的兵种类型，请进入阵容更换!";
		Charactor["1-1350"] = "兵种碎片";
		// In 1-1351 the brackets around {0} are literal text inside the [FFC55F] colour, so 坦克
		// shows as "[坦克]" highlighted, followed by "可上阵：".
		Charactor["1-1351"] = "[FFC55F][{0}][-]可上阵：";
		Charactor["1-1352"] = "进入战场.";

		Charactor["1-1353"] = "今天";
		Charactor["1-1354"] = "自动战斗";
		Charactor["1-1355"] = "兑换码有误";
		Charactor["1-1356"] = "兑换码不能为空";
		Charactor["1-1357"] = "兑换码";
		Charactor["1-1358"] = "请输入兑换码";
		Charactor["1-1359"] = "兑换";
		Charactor["1-1360"] = "兑换成功";
		Charactor["1-1361"] = "花费少量钻石可购买军需";
		// DaysPlayModelUI formats 1-1362 for both the escort and the rescue counts, so RestTime 2
		// and AllTime 3 give "今日可挑战次数：2/3".
		Charactor["1-1362"] = "今日可挑战次数：{0}/{1}";
		Charactor["1-1363"] = "vip{0}以上可开启扫荡功能!";
		Charactor["1-1364"] = "重置关卡";
		// 1-1365 has a space after its colon, so 50 gives "重置关卡进入次数需要花费: 50钻石". 1-1366 puts
		// today's reset count in full-width parentheses.
		Charactor["1-1365"] = "重置关卡进入次数需要花费: {0}钻石";
		Charactor["1-1366"] = "(今日已重置{0}次)";
		Charactor["1-1367"] = "今日重置次数已用尽";
		Charactor["1-1368"] = "未上阵";
		Charactor["1-1369"] = "任务目标";
		Charactor["1-1370"] = "任务奖励";
		Charactor["1-1371"] = "当前阵容已满，请先下阵!";
		Charactor["1-1372"] = "当前编队中无任何单位，请选择单位上阵";
		Charactor["1-1373"] = "当前编队单位数未满,可上阵新的单位，您要继续游戏吗";

		Charactor["1-1374"] = "编队";
		Charactor["1-1375"] = "编队1";
		Charactor["1-1376"] = "编队2";
		Charactor["1-1377"] = "编队3";

		Charactor["1-1378"] = "消灭所有敌人";
		Charactor["1-1379"] = "钻石购买";
		Charactor["1-1380"] = "每日特惠";
		Charactor["1-1381"] = "超值礼包";
		Charactor["1-1382"] = "礼包";

		Charactor["1-1383"] = "购买后得到 [ffff00]{0}";
		Charactor["1-1384"] = "每天";
		// 1-1385 and 1-1386 repeat 1-1325 and 1-1326. 1-1387 fixes the rate at 100% in the text,
		// while 1-1327 takes the rate as {1}.
		Charactor["1-1385"] = "每天增加后勤基地领取{0}{1}次";
		Charactor["1-1386"] = "抵抗前线完美扫荡";
		Charactor["1-1387"] = "兵种回收获得100%材料";
		Charactor["1-1388"] = "每天可购买军需{0}{1}次";
		Charactor["1-1389"] = "每天可购买钢铁{0}{1}次";
		Charactor["1-1390"] = "后勤基地领取资源{0}{1}次";
		Charactor["1-1391"] = "精英关卡重置{0}{1}次";
		Charactor["1-1392"] = "运输线可扫荡";
		Charactor["1-1393"] = "雪地营救可扫荡";
		Charactor["1-1394"] = "军团战部队修整时间减少{0}{1}%";
		Charactor["1-1395"] = "军团战部队移动速度加快{0}{1}%";
		Charactor["1-1396"] = "花费少量钻石可购买钢铁";

		Charactor["1-1397"] = "恭喜您完成当前章节下所有任务!";
		Charactor["1-1398"] = "重置关卡次数成功!";
		// 1-1399 highlights both arguments: 300 and 2 give "是否花费300钻石购买VIP2礼包？", with 钻石 and 礼包
		// inside the gold colour.
		Charactor["1-1399"] = "是否花费[FFEA43]{0}钻石[-]购买[FFEA43]VIP{1}礼包[-]？";
		Charactor["1-1400"] = "V{0}特权";
		Charactor["1-1401"] = "首充赠送{0}";
		Charactor["1-1402"] = "竞技商店";
		
		Charactor["1-1403"] = "抽奖";
		Charactor["1-1404"] = "我要变强";
		Charactor["1-1405"] = "充值";
		Charactor["1-1406"] = "活动中心";

		Charactor["1-1407"] = "登录奖励";
		// The time 24:00 in 1-1408 is literal and highlighted, and only the word 刷新 after it is in
		// the normal colour.
		Charactor["1-1408"] = "[FFD62B]24:00[-] 刷新";
		Charactor["1-1409"] = "公告";
		Charactor["1-1410"] = "购买该礼包可获得";

		Charactor["1-1411"] = "版本过旧，请前往谷歌商店更新最新版本!";
		Charactor["1-1412"] = "购买后";
		// The 30 days here are literal text, while 1-799 takes the day count as {0}.
		Charactor["1-1413"] = "购买后[ffff00]30[-]天内可获得[ffff00]{0}";
		Charactor["1-1414"] = "永久获得";
		Charactor["1-1415"] = "目前没有单位需要修整";
		Charactor["1-1416"] = "战斗结束后，其间阵亡兵种疲劳值（耐久度）将会下降，同时将导致该兵种的火力下降，需要进行休整来恢复兵种的疲劳值（耐久度）";
		Charactor["1-1417"] = "申请需要审核";
		Charactor["1-1418"] = "审核";
		Charactor["1-1419"] = "是";
		Charactor["1-1420"] = "否";
		Charactor["1-1421"] = "加入";
		Charactor["1-1422"] = "此军团人数已满，不能加入！";
		Charactor["1-1423"] = "技能升级";
		Charactor["1-1424"] = "技能携带";
		Charactor["1-1425"] = "下一级";
		Charactor["1-1426"] = "升级所需";
		Charactor["1-1427"] = "玩家等级: {0}{1}";
		Charactor["1-1428"] = "玩家等级不足";
		// 1-1429 opens [00ff00] with no "[-]", so the whole message is green, and 钻石 as {0} gives
		// "钻石不足".
		Charactor["1-1429"] = "[00ff00]{0}不足";
		Charactor["1-1430"] = "忽略";

		// Each coloured part is closed by "[-]", so {0} shows in cyan and the waiting text in
		// yellow.
		Charactor["1-1431"] = "[00F4FF]{0}[-][FFFF00]等待匹配中...[-]";
		Charactor["1-1432"] = "已开启";
		Charactor["1-1433"] = "钻石商店";
		Charactor["1-1434"] = "一键赠送";
		Charactor["1-1435"] = "一键同意";
		Charactor["1-1436"] = "军团名称(简称)";
		Charactor["1-1437"] = "科技研究所";
		Charactor["1-1438"] = "成员大厅";
		Charactor["1-1439"] = "捐献中心";
		Charactor["1-1440"] = "军团公告";
		Charactor["1-1441"] = "升级需求";
		Charactor["1-1442"] = "升级效果";

		Charactor["1-1443"] = "升级消耗";
		// The count of 40 is literal text and does not come from any argument.
		Charactor["1-1444"] = "[ffcc00]40个[ffffff]SherMan碎片可以在[ffcc00][兵工厂][ffffff]中解锁整台[ffcc00]SherMan坦克.";
		Charactor["1-1445"] = "最高:{0}";
		Charactor["1-1446"] = "每天获得{0}";
		Charactor["1-1447"] = "支付宝支付";
		Charactor["1-1448"] = "微信支付";
		Charactor["1-1449"] = "大厅";

		Charactor["1-1450"] = "设置密码";
		Charactor["1-1451"] = "创建队伍";
		Charactor["1-1452"] = "快速开始";
		Charactor["1-1453"] = "房间名";
		Charactor["1-1454"] = "进入等级";
		Charactor["1-1455"] = "人数";
		Charactor["1-1456"] = "游戏模式";
		Charactor["1-1457"] = "请输入密码";
		Charactor["1-1458"] = "离开房间";
		Charactor["1-1459"] = "移交房主";
		Charactor["1-1460"] = "踢出房间";
		Charactor["1-1461"] = "开始游戏";
		Charactor["1-1462"] = "密码长度不能小于1位";
		Charactor["1-1463"] = "输入密码错误";
		// 1-1464 appends 的队伍 to a name, and 1-1467 puts a space between the name and the
		// invitation text.
		Charactor["1-1464"] = "{0}的队伍";
		Charactor["1-1465"] = "对战邀请";
		Charactor["1-1466"] = "房间人数已满";
		Charactor["1-1467"] = "{0} 邀请您加入房间";

		Charactor["1-1468"] = "共同挑战:{0}";
		Charactor["1-1469"] = "邀请";
		Charactor["1-1470"] = "已邀请";

		Charactor["1-1471"] = "对战中心";
		Charactor["1-1472"] = "组队";
		Charactor["1-1473"] = "您尚在组队中，无法进行该操作";
		Charactor["1-1474"] = "人数不足，无法开始";
		Charactor["1-1475"] = "未找到房间";
		// {0} is the wait in seconds. 3 gives "请勿频繁操作，等待3秒后尝试".
		Charactor["1-1476"] = "请勿频繁操作，等待{0}秒后尝试";
		// 1-1477 is the highest key this method assigns, so a new entry can take a key above it
		// without meeting an existing one.
		Charactor["1-1477"] = "PVP";
	}
}
