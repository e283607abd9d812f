// Stand-in for the Verifone Vx820 pin pad (a device; not rebuilt). It opens a pseudo-terminal, links
// its device path at the given path (the PuertoUnix setting points there) and answers MerchantPOS's
// frames: a bad LRC gets NAK, every frame gets ACK, and the sale command E0B also gets an E1B answer
// with a swiped VISA credit card. ACK and EOT from the library are read and dropped.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace PinPadStandIn
{
    public static class PinPad
    {
        const byte STX = 0x02, ETX = 0x03, SI = 0x0F, ACK = 0x06, NAK = 0x15;
        const string Pista = "%B4111111111111111^TARJETA/PRUEBA^2512101000000000000?;4111111111111111=2512101000000000000?";

        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern int ptsname_r(int fd, byte[] buf, nint len);
        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int when, byte[] termios);
        [DllImport("libc", SetLastError = true)] static extern nint read(int fd, byte[] buf, nint count);
        [DllImport("libc")] static extern nint write(int fd, byte[] buf, nint count);

        public static void Main(string[] args)
        {
            string enlace = args.Length > 0 ? args[0] : "/tmp/merchantpos-pinpad";
            Iniciar(enlace);
            Console.WriteLine("Pin pad en " + enlace);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Opens the pseudo-terminal, links it at enlace and answers on background threads.</summary>
        public static void Iniciar(string enlace)
        {
            const int O_RDWR = 2, O_NOCTTY = 0x100;
            int maestro = posix_openpt(O_RDWR | O_NOCTTY);
            if (maestro < 0 || grantpt(maestro) != 0 || unlockpt(maestro) != 0)
                throw new IOException("No se pudo abrir un pseudo-terminal");
            byte[] nombre = new byte[128];
            ptsname_r(maestro, nombre, nombre.Length);
            string esclavo = Encoding.ASCII.GetString(nombre).TrimEnd('\0');

            // Held open so the master side never reads EIO while the library closes and reopens the port.
            int retenido = open(esclavo, O_RDWR | O_NOCTTY);
            byte[] termios = new byte[256];
            tcgetattr(retenido, termios);
            cfmakeraw(termios);
            tcsetattr(retenido, 0, termios);

            File.Delete(enlace);
            File.CreateSymbolicLink(enlace, esclavo);

            var entrada = new BlockingCollection<byte>();
            new Thread(() =>
            {
                byte[] buf = new byte[4096];
                while (true)
                {
                    nint n = read(maestro, buf, buf.Length);
                    if (n <= 0) { Thread.Sleep(20); continue; }
                    for (int i = 0; i < n; i++) entrada.Add(buf[i]);
                }
            }) { IsBackground = true }.Start();
            new Thread(() => Atender(maestro, entrada)) { IsBackground = true }.Start();
        }

        static void Atender(int maestro, BlockingCollection<byte> entrada)
        {
            while (true)
            {
                // A frame is what arrives until 50 ms pass with nothing more.
                var recibido = new MemoryStream();
                recibido.WriteByte(entrada.Take());
                while (entrada.TryTake(out byte b, 50)) recibido.WriteByte(b);
                byte[] datos = recibido.ToArray();

                int inicio = Array.FindIndex(datos, x => x == STX || x == SI);
                if (inicio < 0 || datos.Length - inicio < 3) continue;
                byte lrc = 0;
                for (int i = inicio + 1; i < datos.Length - 1; i++) lrc ^= datos[i];
                if (lrc != datos[datos.Length - 1])
                {
                    Enviar(maestro, new[] { NAK });
                    continue;
                }

                string comando = Encoding.ASCII.GetString(datos, inicio + 1, Math.Min(3, datos.Length - inicio - 1));
                var respuesta = new MemoryStream();
                respuesta.WriteByte(ACK);
                if (comando == "E0B")
                    respuesta.Write(Trama("E1B" + "00" + "B" + Pista));
                Enviar(maestro, respuesta.ToArray());
            }
        }

        static byte[] Trama(string texto)
        {
            byte[] cuerpo = Encoding.ASCII.GetBytes(texto + (char)ETX);
            byte lrc = 0;
            foreach (byte b in cuerpo) lrc ^= b;
            var trama = new MemoryStream();
            trama.WriteByte(STX);
            trama.Write(cuerpo);
            trama.WriteByte(lrc);
            return trama.ToArray();
        }

        static void Enviar(int maestro, byte[] datos)
        {
            write(maestro, datos, datos.Length);
        }
    }
}
