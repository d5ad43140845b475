/*
 * Uses xUnit to check how the server message classes read and write JSON. Numbers are taken from
 * numeric text or have their fraction dropped, long ids stay exact, and empty objects read as null
 * entries. Parsed data survives a round trip through ToJSONObject, and some readers reject missing
 * keys while others default them. The last tests cover TryGetInt and JSONBufferedObject, which
 * splits a reply into its top-level entries and gives param back as its exact source text.
 */
using System;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Lib.JSON;
using Xunit;

namespace Arrow.Tests
{
	/// <summary>
	/// The rules the server message classes rest on, over a few representative classes.
	/// </summary>
	public class ApiMessageTests
	{
		/// <summary>
		/// Places the same raw fragment as unitId and as the first grownParams entry, so one
		/// InlineData value tests both a scalar and an array element.
		/// </summary>
		private static string EvolveReply(string unitId)
		{
			return "{\"unitId\":" + unitId + ",\"level\":10,\"evolveLv\":1,\"promoteLv\":0,\"grownParams\":[" + unitId + ",2],\"battlePower\":1500}";
		}

		[Theory]
		[InlineData("\"7\"")]
		[InlineData("7.9")]
		public void IntsReadFromNumbersOrNumericText(string unitId)
		{
			var data = ApiArrowUnitEvolveReceive.ParseStringOne(EvolveReply(unitId));

			// Both "7" and 7.9 must give 7: quoted text is parsed as a number, and a fraction is
			// dropped, not rounded up to 8.
			Assert.Equal(7, data.unitId);
			Assert.Equal(new[] { 7, 2 }, data.grownParams);
			Assert.Equal(1500, data.battlePower);
		}

		[Fact]
		public void HeaderReadsLongIdTextExactlyAndDateAsUnixSeconds()
		{
			var header = ApiArrowHeaderReceive.ParseStringOne(
				"{\"userId\":\"9007199254740993\",\"world\":1,\"session\":\"s1\",\"result\":0,\"appVer\":\"1.0.0\","
				+ "\"paramVer\":3,\"messageType\":0,\"message\":\"\",\"jump\":\"\",\"date\":3600}");

			// 9007199254740993 is 2^53 + 1, which a double cannot hold exactly, so an exact match
			// shows the id text goes straight to long.
			Assert.Equal(9007199254740993L, header.userId);
			Assert.Equal("s1", header.session);
			// date 3600 is read as seconds after the Unix epoch in UTC, so one hour past it.
			Assert.Equal(new DateTime(1970, 1, 1, 1, 0, 0, DateTimeKind.Utc), header.date);
		}

		[Fact]
		public void EmptyObjectsReadAsNullEntries()
		{
			// A bare {} gives null, not an object full of defaults; the list below and the nested
			// items list behave the same way.
			Assert.Null(ApiArrowUnitEvolveReceive.ParseStringOne("{}"));

			var list = new ApiArrowUnitEvolveReceive();
			list.ParseString("[{}," + EvolveReply("4") + "]");
			Assert.Equal(2, list.Data.Count);
			Assert.Null(list.Data[0]);
			Assert.Equal(4, list.Data[1].unitId);

			var send = ApiArrowUnitEnchantSend.ParseStringOne(
				"{\"unitId\":1,\"equipNo\":2,\"gem\":0,\"money\":0,\"items\":[{\"id\":5,\"num\":2},{}]}");
			Assert.Equal(5, send.items[0].id);
			Assert.Null(send.items[1]);
		}

		[Fact]
		public void ReplyWithEmptyListEntriesIsWrittenBackWithThemEmpty()
		{
			var data = ApiArrowBattleStartReceive.ParseStringOne(
				"{\"battleUnits\":[{}],\"waves\":[{\"enemies\":[{}],\"boss\":1}],\"wavesPvp\":[],"
				+ "\"grandArenaBattleUnits\":[],\"grandArenaWavesPvp\":[],\"bonusItems\":[{}],\"transactionId\":\"t1\"}");

			// ToJSONObject must write the null entries in a form that ParseOne reads back as null,
			// while the other values come through unchanged.
			var back = ApiArrowBattleStartReceive.ParseOne(data.ToJSONObject());

			Assert.Null(back.battleUnits[0]);
			Assert.Null(back.waves[0].enemies[0]);
			Assert.Equal(1, back.waves[0].boss);
			Assert.Null(back.bonusItems[0]);
			Assert.Equal("t1", back.transactionId);
		}

		[Fact]
		public void SendWithSubObjectListIsWrittenAndReadBack()
		{
			var send = new ApiArrowUnitEnchantSend.JSONData();
			send.unitId = 12;
			send.equipNo = 3;
			send.gem = 0;
			send.money = 500;
			send.items = new System.Collections.Generic.List<ApiArrowUnitEnchantSend.JSONDataItems>();
			foreach (int id in new[] { 5, 6 })
			{
				var item = new ApiArrowUnitEnchantSend.JSONDataItems();
				item.id = id;
				item.num = id - 4;
				send.items.Add(item);
			}

			// The Contains check compares exact text, so field order and integer formatting in the
			// written JSON matter here.
			string text = send.ToJSONObject().ToString();
			var back = ApiArrowUnitEnchantSend.ParseStringOne(text);

			Assert.Contains("\"items\":[{\"id\":5,\"num\":1},{\"id\":6,\"num\":2}]", text);
			Assert.Equal(12, back.unitId);
			Assert.Equal(3, back.equipNo);
			Assert.Equal(500, back.money);
			Assert.Equal(2, back.items.Count);
			Assert.Equal(6, back.items[1].id);
			Assert.Equal(2, back.items[1].num);
		}

		[Fact]
		public void ReplyLackingAKeyFailsStrictReadersAndDefaultsLenientOnes()
		{
			// The evolve reader needs every key, and a reply holding only unitId ends in
			// NullReferenceException. The item-use reader parses "3" and leaves the absent nowExp
			// and addExp at 0.
			Assert.Throws<NullReferenceException>(() => ApiArrowUnitEvolveReceive.ParseStringOne("{\"unitId\":1}"));

			var item = ApiArrowItemUseReceive.ParseStringOne("{\"nowLevel\":\"3\"}");
			Assert.Equal(3, item.nowLevel);
			Assert.Equal(0, item.nowExp);
			Assert.Equal(0, item.addExp);
		}

		[Theory]
		[InlineData("{\"v\":3.9}", true, 3)]
		[InlineData("{\"v\":\"3\"}", true, 3)]
		[InlineData("{\"v\":\"3.9\"}", false, -1)]
		[InlineData("{}", false, -1)]
		public void MasterDataTryGetIntTakesNumbersOrWholeNumberText(string text, bool found, int expected)
		{
			int result;
			// -1 is what result holds on failure. A missing key or text like "3.9" returns false,
			// while a number 3.9 is truncated to 3 and counts as found.
			bool ok = JSONObject.Parse(text).TryGetInt("v", out result, -1);

			Assert.Equal(found, ok);
			Assert.Equal(expected, result);
		}

		[Fact]
		public void BufferedReplySplitsHeaderAndKeepsParamText()
		{
			var buffered = new JSONBufferedObject(
				"{\"header\":{\"result\":0,\"message\":\"a\\\"b\"},\"param\":{\"list\":[1,{\"x\":2}]},\"common\":{}}");

			JSONObject header = buffered.GetValue("header").Obj;
			Assert.Equal(0, header.GetNumber("result"));
			// The source holds an escaped quote, so the header string must come back unescaped as
			// a"b.
			Assert.Equal("a\"b", header.GetString("message"));
			// param is given back as its exact source text, nested array and object included.
			Assert.Equal("{\"list\":[1,{\"x\":2}]}", buffered.GetBufferedObject("param").ToJsonString());
			Assert.Equal(0, buffered.GetBufferedObject("common").ContentsNum);
		}

		[Fact]
		public void BufferedReplyReadsPastNullsAndBracketsInsideStrings()
		{
			var buffered = new JSONBufferedObject(
				"{\"a\":null,\"param\":{\"text\":\"}\"},\"list\":[\"]\",1],\"b\":2}");

			// Four entries are a, param, list and b. The null value, and the } and ] inside
			// strings, must not end the scan early.
			Assert.Equal(4, buffered.ContentsNum);
			Assert.Equal("{\"text\":\"}\"}", buffered.GetBufferedObject("param").ToJsonString());
			Assert.Equal(2, buffered.GetValue("list").Array.Length);
			Assert.Equal(2, buffered.GetValue("b").Number);
		}
	}
}
