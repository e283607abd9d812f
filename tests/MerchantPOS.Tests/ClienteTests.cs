using System;
using System.IO;
using MerchantPOS.POS;
using MerchantPOS.Properties;
using OpenIsoBanesco;
using Xunit;
using static MerchantPOS.Objetos;

namespace MerchantPOS.Tests
{
    /// <summary>Starts the pin pad stand-in on a pseudo-terminal and points PuertoUnix at it.</summary>
    public class PinPadFixture : IDisposable
    {
        private readonly string enlace = Path.Combine(Path.GetTempPath(), "merchantpos-pinpad-" + Environment.ProcessId);

        public PinPadFixture()
        {
            PinPadStandIn.PinPad.Iniciar(enlace);
            Settings.Default.PuertoUnix = enlace;
            Settings.Default.ModeloPinPad = "Vx820";
        }

        public void Dispose() => File.Delete(enlace);
    }

    public class ClienteTests : IClassFixture<PinPadFixture>
    {
        private static Merchant Venta(TipoCuenta cuenta) => new Merchant
        {
            Monto = 15.50m, MontoAdicional = 0, Operacion = 1, TipoCuenta = (int)cuenta,
            Terminal = "000000001", Tarjeta = string.Empty, Expiracion = string.Empty
        };

        [Fact]
        public void Venta_ArmaElPaqueteConLaTarjetaLeidaYProcesaLaAprobacion()
        {
            var cliente = new Cliente();

            DataBlockSolvaTia bloque = cliente.GenerarPaquetePresente(Venta(TipoCuenta.Credito));

            Assert.True(bloque.Exito, bloque.Mensaje);
            var iso = new Iso8583();
            iso.Unpack(Convert.FromHexString(bloque.Paquete), 0);
            Assert.Equal("4111111111111111", iso[2]);
            Assert.Equal("130000", iso[3]);
            Assert.Equal("000000001550", iso[4]);
            Assert.Equal("021", iso[22]);
            Assert.Equal("000000001", iso[41]);

            RespuestaSolvaTia respuesta = cliente.ProcesarRespuesta(bloque.Paquete,
                "{\"success\":true,\"responsecode\":\"00\",\"approval\":\"A1B2C3\",\"authid\":\"123456\",\"amount\":\"15.50\"}");

            Assert.True(respuesta.Exito, respuesta.Mensaje);
            Assert.Equal("A1B2C3", respuesta.Paquete.approval);
            Assert.Equal("VISA", respuesta.Paquete.cardtype);
            Assert.Equal("CREDITO", respuesta.Paquete.cardline);
            Assert.Equal("1550", respuesta.Paquete.amount);
        }

        [Fact]
        public void Venta_TarjetaDeCreditoEnCuentaDeAhorroSeRechaza()
        {
            DataBlockSolvaTia bloque = new Cliente().GenerarPaquetePresente(Venta(TipoCuenta.Ahorro));

            Assert.False(bloque.Exito);
            Assert.Equal(39, bloque.CodigoRespuesta);
            Assert.Contains("Ahorro", bloque.Mensaje);
            Assert.Null(bloque.Paquete);
        }

        [Fact]
        public void Venta_MontoAdicionalFueraDeVentaNoSeSoportaYNoTocaElPinPad()
        {
            Merchant merchant = Venta(TipoCuenta.Credito);
            merchant.Operacion = 3;
            merchant.MontoAdicional = 2;

            DataBlockSolvaTia bloque = new Cliente().GenerarPaquetePresente(merchant);

            Assert.False(bloque.Exito);
            Assert.Equal(38, bloque.CodigoRespuesta);
        }

        [Fact]
        public void Venta_SinPinPadConfiguradoDevuelveCodigo1()
        {
            Settings.Default.ModeloPinPad = "ninguno";
            try
            {
                DataBlockSolvaTia bloque = new Cliente().GenerarPaquetePresente(Venta(TipoCuenta.Credito));

                Assert.False(bloque.Exito);
                Assert.Equal(1, bloque.CodigoRespuesta);
                Assert.StartsWith("El pinpad no se encuentra conectado", bloque.Mensaje);
            }
            finally
            {
                Settings.Default.ModeloPinPad = "Vx820";
            }
        }

        [Fact]
        public void NoPresente_VentaConPropinaLlevaElTotalEnEl4YSoloCreditoSeAcepta()
        {
            var merchant = new Merchant
            {
                Monto = 10m, MontoAdicional = 2m, Operacion = 1, TipoCuenta = (int)TipoCuenta.Credito,
                Terminal = "000000001", Tarjeta = "4111111111111111", Expiracion = "528"
            };

            DataBlockSolvaTia bloque = new Cliente().GenerarPaqueteNoPresente(merchant);

            Assert.True(bloque.Exito, bloque.Mensaje);
            var iso = new Iso8583();
            iso.Unpack(Convert.FromHexString(bloque.Paquete), 0);
            Assert.Equal("4111111111111111", iso[2]);
            Assert.Equal("130000", iso[3]);
            Assert.Equal("000000001200", iso[4]);
            Assert.Equal("0528", iso[14]);
            Assert.Equal("011", iso[22]);
            Assert.Equal("000000000200", iso[54]);

            merchant.TipoCuenta = (int)TipoCuenta.Ahorro;
            DataBlockSolvaTia debito = new Cliente().GenerarPaqueteNoPresente(merchant);
            Assert.False(debito.Exito);
            Assert.Equal(6, debito.CodigoRespuesta);
            Assert.Null(debito.Paquete);
        }

        [Fact]
        public void ProcesarRespuesta_BloqueIlegibleDevuelveCodigo99()
        {
            RespuestaSolvaTia respuesta = new Cliente().ProcesarRespuesta("ZZ", "");

            Assert.False(respuesta.Exito);
            Assert.Equal(99, respuesta.CodigoRespuesta);
        }

        [Fact]
        public void LimpiarPinPad_ElDispositivoConfirma()
        {
            RespuestaSolvaTia respuesta = new Cliente().LimpiarPinPad();

            Assert.True(respuesta.Exito, respuesta.Mensaje);
            Assert.Equal("OK", respuesta.Mensaje);
        }

        [Fact]
        public void PruebaConexion_SinPinPadEncontradoFallaAunqueLaAnteriorTuvieraExito()
        {
            var dispositivo = new MerchantPOS.Generalidades_PinPad.DetalleDispositivos();
            Assert.True(dispositivo.PruebaConexion());

            string puerto = Settings.Default.PuertoUnix;
            Settings.Default.PuertoUnix = string.Empty;
            try
            {
                Assert.False(dispositivo.PruebaConexion());
            }
            finally
            {
                Settings.Default.PuertoUnix = puerto;
            }
        }

        [Fact]
        public void Reiniciar_ElDispositivoConfirma()
        {
            RespuestaSolvaTia respuesta = new Cliente().Reiniciar();

            Assert.True(respuesta.Exito, respuesta.Mensaje);
            Assert.Equal(0, respuesta.CodigoRespuesta);
        }
    }
}
