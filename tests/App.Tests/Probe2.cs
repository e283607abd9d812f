using System;
using System.Collections.Generic;
using App.Data;
using BraneNix.DAL;
using BraneNix.DTO;
using BraneNix.UTIL;
using GarnoVio.Web.TotalCoin.DTO;
using Xunit;
using Xunit.Abstractions;

public class Probe2
{
    private readonly ITestOutputHelper o;
    public Probe2(ITestOutputHelper o) { this.o = o; }

    void Try(string n, Func<object> f) { try { o.WriteLine(n + " => " + f()); } catch (Exception e) { o.WriteLine(n + " !! " + e.GetType().Name + ": " + e.Message); } }

    [Fact]
    public void Run()
    {
        var dal = new TBase_ExecScript_DAL();
        string cs = "Server=127.0.0.1,1;Database=x;User Id=u;Password=p;Connect Timeout=2";
        Try("ExecuteScript", () => dal.ExecuteScript(cs) + " ok=" + dal.IsOk + " err=" + dal.Error + " msg=" + dal.Mensaje);
        Try("GetDataSet", () => dal.GetDataSet(cs, "select 1").Tables.Count + " ok=" + dal.IsOk + " err=" + dal.Error + " msg=" + dal.Mensaje);
        Try("ExecuteCommand", () => dal.ExecuteCommand(cs, "select 1") + " ok=" + dal.IsOk + " err=" + dal.Error + " msg=" + dal.Mensaje);
        Try("GetDataSet4", () => dal.GetDataSet("127.0.0.1", "db", "u", "p", "select 1").Tables.Count + " ok=" + dal.IsOk);
        var tec = new TEncrypt_Compress();
        Try("pack", () => { var p = tec.PackObject(new TSimplitStore_DTO { Data = "abc" }); return p + " -> " + tec.DecodeAs<TSimplitStore_DTO>(p).Data; });
        Try("compress", () => tec.Decompress(tec.Compress("hola")));
        Try("encrypt", () => tec.DecryptToken(tec.EncryptToken("hola")));
        Try("json", () => JsonExtensions.ToJson(new TSimplitStore_DTO { Data = "a" }, ""));
        Try("fromjson", () => JsonExtensions.FromJson<TInfoEstatus_DTO>("{\"Error\":5,\"Mensaje\":\"m\"}").Error);
        Try("b64", () => Base64Codec.FromBase64(Base64Codec.ToBase64("hola")));
        Try("strx", () => StringTransforms.EncodeString("hola") + " | " + StringTransforms.UnprotectText(StringTransforms.EncodeString("hola")));
        var api = new ApiClient();
        Try("post", () => { var r = api.PostInfo(new TSimplitStore_DTO(), "http://127.0.0.1:1/x"); return (r == null ? "null" : r.Error.ToString()) + " failed=" + api.IsFailed + " msg=" + api.ErrorMessage; });
        Try("fetch", () => api.Fetch() + " failed=" + api.IsFailed);
        Try("hash", () => StringParsing.HashToString("abc"));
        Try("misc", () => MiscExtensions.TakeFirst("abc", 2));
    }
}
