using System;
using System.Collections.Generic;
using System.Diagnostics;
using BraneNix;
using Xunit;
using Xunit.Abstractions;

public class Probe
{
    private readonly ITestOutputHelper o;
    public Probe(ITestOutputHelper o) { this.o = o; }

    void Show(string what, TaLicense l) => o.WriteLine($"{what}: Error={l.Error} Mensaje='{l.Mensaje}' Licencia='{l.Licencia}' IsClose={l.IsClose} Dias={l.DiasLicencia} Venc={l.FechaVenc} Stations={(l.StationList==null?"null":l.StationList.Count.ToString())}");

    [Fact]
    public void Run()
    {
        var sw = Stopwatch.StartNew();
        string[] cnx = { "127.0.0.1", "user", "pwd", "db" };
        for (int t = 0; t < 4; t++)
        {
            var l = new TaLicense(cnx, "apikey", "");
            Show("ctor", l);
            l.VerificarLicencia(t, "app", "name", "1.0", "pre", "KEY123", true, "emp", "razon", "00001", "tok");
            Show("Verificar " + t, l);
            o.WriteLine("Get_User=" + l.Get_User("u")); Show("Get_User", l);
            l.PostLicense("ali"); Show("PostLicense", l);
            l.PostKeyCode("k", "ali"); Show("PostKeyCode", l);
            o.WriteLine("PostStation=" + l.PostStationDetail(new List<TStationDetail_DTO> { new TStationDetail_DTO { StationCode = "1" } })); Show("PostStation", l);
            var off = new TaLicense(cnx, "apikey", "", true);
            off.VerificarLicenciaOffline(t, "app", "1.0", "pre", "KEY123", "00001", "tok");
            Show("Offline " + t, off);
        }
        o.WriteLine("ms=" + sw.ElapsedMilliseconds);
    }
}
