/*
 * Blocks the calling thread for a delay taken from a table of constants, then hands back one fixed
 * default value. The single method reads two bytes of the shared RetornoConfigFuente
 * configuration, the carriage width and the font, and then the command code. It calls Thread.Sleep
 * with the constant whose name matches all three: print, graphic, ticket, ticket lookup, report
 * and five barcode kinds, for 20, 42, 48 or 36 CPI, and plain, Monospace or SanSerif font.
 * RetornoConfigFuente has to be filled before the call, because its bytes alone pick the row of
 * the table. Combinations with no entry go through without any pause.
 */
using Dfiscal;
using System.Security.Cryptography.X509Certificates;
using TfhkaNet;
using DfiscalCom;




namespace DfiscalCom
{
    using A = Dfiscal.DfisCalComParam.Constante;

    public partial class DfiscalComClass : DfiscalComClass._DfiscalComClass
    {
        #region Metodos

        /// <summary>
        /// The delay is a side effect and is not the result. Every path returns A.TIEMPO_DEFAULT,
        /// whether it slept or not, so the caller cannot learn from the return value how long it
        /// waited. The call holds the current thread for the whole delay, so calling it from a
        /// thread that must stay responsive stalls that thread. comando is unsigned and so cannot
        /// be negative. Codes 0 to 10 have entries and any higher code does nothing. Example: width
        /// 1, font 0, comando 4 sleeps for TIEMPO_REPORT_COMMAND_42CPI and then returns
        /// TIEMPO_DEFAULT.
        /// </summary>
        public uint CalcularTiempo(uint comando)
        {
            // The width tests form one chain in this order: literal 0, literal 1, CHAR_WIDTH_48,
            // CHAR_WIDTH_20, CHAR_WIDTH_36. A byte that passes an earlier test never reaches a
            // later one. If a TipoAnchoCarro member has the value 0 or 1, its own branch further
            // down cannot run. RetornoConfigFuente is read again at each test and is not copied
            // once, so its bytes should not change while this runs.
            if (RetornoConfigFuente.bAnchoCarro == 0)
            {
                // Font 0 is tested before the named font types. A zero font byte therefore always
                // picks the constants without a suffix, even if some TipoFuente member also equals
                // 0.
                if (RetornoConfigFuente.bFuente == 0)
                {
                    // Width 0 with font 0 uses the plain 20CPI constants. The same table appears
                    // again under CHAR_WIDTH_20 further down, so editing one copy leaves the other
                    // unchanged and the two widths would then wait differently.
                    switch (comando)
                    {
                        // Each case number is the command code the caller passes. Each case sleeps
                        // once and breaks, with no fall-through, so exactly one constant is used
                        // per call.
                        case 0:
                            // The pause happens here, inside the switch. Nothing after the switch
                            // adds delay, and control goes straight on to the shared return at the
                            // end of the method.
                            System.Threading.Thread.Sleep(A.TIEMPO_PRINT_COMMAND_20CPI);
                            break;
                        // Code 1 uses the graphic-command constant of this width and font family,
                        // kept apart from code 0's print constant.
                        case 1:
                            System.Threading.Thread.Sleep(A.TIEMPO_GRAPH_COMMAND_20CPI);
                            break;
                        // Code 2 uses the ticket constant. Code 3 below uses a separate ticket
                        // lookup constant, so the two codes can wait different lengths.
                        case 2:
                            System.Threading.Thread.Sleep(A.TIEMPO_TICKET_COMMAND_20CPI);
                            break;
                        case 3:
                            System.Threading.Thread.Sleep(A.TIEMPO_TICKET_LOOKUP_COMMAND_20CPI);
                            break;
                        // Code 4 is the report entry, the last of the non-barcode commands. Codes
                        // 5 and above take barcode constants.
                        case 4:
                            System.Threading.Thread.Sleep(A.TIEMPO_REPORT_COMMAND_20CPI);
                            break;
                        // Codes 5 to 10 pick barcode delays in a fixed order: Aztec, Code 128,
                        // ITF, Code 93, PDF417 and QR. Every width and font table below keeps this
                        // order.
                        case 5:
                            System.Threading.Thread.Sleep(A.TIEMPO_AZTEC_COMMAND_20CPI);
                            break;
                        case 6:
                            System.Threading.Thread.Sleep(A.TIEMPO_CODE128_COMMAND_20CPI);
                            break;
                        case 7:
                            System.Threading.Thread.Sleep(A.TIEMPO_CODEITF_COMMAND_20CPI);
                            break;
                        case 8:
                            System.Threading.Thread.Sleep(A.TIEMPO_CODE93_COMMAND_20CPI);
                            break;
                        // Example: width 0, font 0, comando 9 lands here and sleeps for
                        // TIEMPO_PDF417_COMMAND_20CPI before the method returns TIEMPO_DEFAULT.
                        case 9:
                            System.Threading.Thread.Sleep(A.TIEMPO_PDF417_COMMAND_20CPI);
                            break;
                        case 10:
                            System.Threading.Thread.Sleep(A.TIEMPO_QR_COMMAND_20CPI);
                            break;
                        // A code above 10 ends up here with no sleep. The caller still gets
                        // TIEMPO_DEFAULT, exactly as after a known command, so an unknown code
                        // cannot be spotted from the result.
                        default:
                            break;
                    }
                    
                }
                else
                {
                    // Reached only when the width is 0 and the font is not 0. Monospace is checked
                    // before SanSerif. A font byte that matches neither falls out of both tests,
                    // and the call returns without sleeping.
                    if (RetornoConfigFuente.bFuente == (byte)Dfiscal.DfisCalComParam.TipoFuente.Monospace)
                    {
                        // Same layout from code to constant as the table above, using the
                        // _MONOSPACE constants. Example: width 0, Monospace, comando 10 sleeps for
                        // TIEMPO_QR_COMMAND_20CPI_MONOSPACE.
                        switch (comando)
                        {
                            case 0:
                                System.Threading.Thread.Sleep(A.TIEMPO_PRINT_COMMAND_20CPI_MONOSPACE);
                                break;
                            case 1:
                                System.Threading.Thread.Sleep(A.TIEMPO_GRAPH_COMMAND_20CPI_MONOSPACE);
                                break;
                            case 2:
                                System.Threading.Thread.Sleep(A.TIEMPO_TICKET_COMMAND_20CPI_MONOSPACE);
                                break;
                            case 3:
                                // Code 3 at width 0 Monospace waits for the ticket lookup constant
                                // of this family and not for the plain ticket constant used by
                                // code 2.
                                System.Threading.Thread.Sleep(A.TIEMPO_TICKET_LOOKUP_COMMAND_20CPI_MONOSPACE);
                                break;
                            case 4:
                                System.Threading.Thread.Sleep(A.TIEMPO_REPORT_COMMAND_20CPI_MONOSPACE);
                                break;
                            case 5:
                                System.Threading.Thread.Sleep(A.TIEMPO_AZTEC_COMMAND_20CPI_MONOSPACE);
                                break;
                            case 6:
                                System.Threading.Thread.Sleep(A.TIEMPO_CODE128_COMMAND_20CPI_MONOSPACE);
                                break;
                            case 7:
                                System.Threading.Thread.Sleep(A.TIEMPO_CODEITF_COMMAND_20CPI_MONOSPACE);
                                break;
                            case 8:
                                System.Threading.Thread.Sleep(A.TIEMPO_CODE93_COMMAND_20CPI_MONOSPACE);
                                break;
                            case 9:
                                System.Threading.Thread.Sleep(A.TIEMPO_PDF417_COMMAND_20CPI_MONOSPACE);
                                break;
                            case 10:
                                System.Threading.Thread.Sleep(A.TIEMPO_QR_COMMAND_20CPI_MONOSPACE);
                                break;
                            // Codes above 10 under Monospace also skip the pause, so a bad command
                            // behaves the same under every font.
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // SanSerif is the last font test at width 0. There is no final else, so
                        // any other non-zero font byte gets no delay.
                        if (RetornoConfigFuente.bFuente == (byte)Dfiscal.DfisCalComParam.TipoFuente.SanSerif)
                        {
                            // Example: width 0, SanSerif, comando 6 sleeps for
                            // TIEMPO_CODE128_COMMAND_20CPI_SANSERIF and returns TIEMPO_DEFAULT.
                            switch (comando)
                            {
                                case 0:
                                    System.Threading.Thread.Sleep(A.TIEMPO_PRINT_COMMAND_20CPI_SANSERIF);
                                    break;
                                case 1:
                                    System.Threading.Thread.Sleep(A.TIEMPO_GRAPH_COMMAND_20CPI_SANSERIF);
                                    break;
                                case 2:
                                    System.Threading.Thread.Sleep(A.TIEMPO_TICKET_COMMAND_20CPI_SANSERIF);
                                    break;
                                case 3:
                                    System.Threading.Thread.Sleep(A.TIEMPO_TICKET_LOOKUP_COMMAND_20CPI_SANSERIF);
                                    break;
                                case 4:
                                    System.Threading.Thread.Sleep(A.TIEMPO_REPORT_COMMAND_20CPI_SANSERIF);
                                    break;
                                case 5:
                                    System.Threading.Thread.Sleep(A.TIEMPO_AZTEC_COMMAND_20CPI_SANSERIF);
                                    break;
                                case 6:
                                    System.Threading.Thread.Sleep(A.TIEMPO_CODE128_COMMAND_20CPI_SANSERIF);
                                    break;
                                case 7:
                                    System.Threading.Thread.Sleep(A.TIEMPO_CODEITF_COMMAND_20CPI_SANSERIF);
                                    break;
                                case 8:
                                    System.Threading.Thread.Sleep(A.TIEMPO_CODE93_COMMAND_20CPI_SANSERIF);
                                    break;
                                case 9:
                                    System.Threading.Thread.Sleep(A.TIEMPO_PDF417_COMMAND_20CPI_SANSERIF);
                                    break;
                                case 10:
                                    System.Threading.Thread.Sleep(A.TIEMPO_QR_COMMAND_20CPI_SANSERIF);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Width 1 picks the 42CPI family. Its font handling has the same three-way shape
                // as width 0: font 0 first, then Monospace, then SanSerif.
                if (RetornoConfigFuente.bAnchoCarro == 1)
                {
                    // A zero font byte at width 1 always takes the 42CPI constants without a
                    // suffix, for the same reason as at width 0.
                    if (RetornoConfigFuente.bFuente == 0)
                    {
                        // Example: width 1, font 0, comando 2 sleeps for
                        // TIEMPO_TICKET_COMMAND_42CPI. Comando 11 here would fall to default and
                        // not sleep.
                        switch (comando)
                        {
                            case 0:
                                System.Threading.Thread.Sleep(A.TIEMPO_PRINT_COMMAND_42CPI);
                                break;
                            case 1:
                                System.Threading.Thread.Sleep(A.TIEMPO_GRAPH_COMMAND_42CPI);
                                break;
                            case 2:
                                System.Threading.Thread.Sleep(A.TIEMPO_TICKET_COMMAND_42CPI);
                                break;
                            case 3:
                                System.Threading.Thread.Sleep(A.TIEMPO_TICKET_LOOKUP_COMMAND_42CPI);
                                break;
                            case 4:
                                System.Threading.Thread.Sleep(A.TIEMPO_REPORT_COMMAND_42CPI);
                                break;
                            case 5:
                                System.Threading.Thread.Sleep(A.TIEMPO_AZTEC_COMMAND_42CPI);
                                break;
                            case 6:
                                System.Threading.Thread.Sleep(A.TIEMPO_CODE128_COMMAND_42CPI);
                                break;
                            case 7:
                                System.Threading.Thread.Sleep(A.TIEMPO_CODEITF_COMMAND_42CPI);
                                break;
                            // Code 8 selects the Code 93 entry of the 42CPI family. The barcode
                            // codes keep the same numbers across all widths.
                            case 8:
                                System.Threading.Thread.Sleep(A.TIEMPO_CODE93_COMMAND_42CPI);
                                break;
                            case 9:
                                System.Threading.Thread.Sleep(A.TIEMPO_PDF417_COMMAND_42CPI);
                                break;
                            case 10:
                                System.Threading.Thread.Sleep(A.TIEMPO_QR_COMMAND_42CPI);
                                break;
                            default:
                                break;
                        }

                    }
                    else
                    {
                        // Reached with width 1 and a non-zero font. The named font types are
                        // compared through a byte cast, because bFuente is compared as a raw byte
                        // value.
                        if (RetornoConfigFuente.bFuente == (byte)Dfiscal.DfisCalComParam.TipoFuente.Monospace)
                        {
                            // The 42CPI Monospace table. Example: width 1, Monospace, comando 5
                            // sleeps for TIEMPO_AZTEC_COMMAND_42CPI_MONOSPACE.
                            switch (comando)
                            {
                                case 0:
                                    System.Threading.Thread.Sleep(A.TIEMPO_PRINT_COMMAND_42CPI_MONOSPACE);
                                    break;
                                case 1:
                                    System.Threading.Thread.Sleep(A.TIEMPO_GRAPH_COMMAND_42CPI_MONOSPACE);
                                    break;
                                case 2:
                                    System.Threading.Thread.Sleep(A.TIEMPO_TICKET_COMMAND_42CPI_MONOSPACE);
                                    break;
                                case 3:
                                    System.Threading.Thread.Sleep(A.TIEMPO_TICKET_LOOKUP_COMMAND_42CPI_MONOSPACE);
                                    break;
                                case 4:
                                    System.Threading.Thread.Sleep(A.TIEMPO_REPORT_COMMAND_42CPI_MONOSPACE);
                                    break;
                                case 5:
                                    System.Threading.Thread.Sleep(A.TIEMPO_AZTEC_COMMAND_42CPI_MONOSPACE);
                                    break;
                                case 6:
                                    System.Threading.Thread.Sleep(A.TIEMPO_CODE128_COMMAND_42CPI_MONOSPACE);
                                    break;
                                case 7:
                                    System.Threading.Thread.Sleep(A.TIEMPO_CODEITF_COMMAND_42CPI_MONOSPACE);
                                    break;
                                case 8:
                                    System.Threading.Thread.Sleep(A.TIEMPO_CODE93_COMMAND_42CPI_MONOSPACE);
                                    break;
                                case 9:
                                    System.Threading.Thread.Sleep(A.TIEMPO_PDF417_COMMAND_42CPI_MONOSPACE);
                                    break;
                                case 10:
                                    System.Threading.Thread.Sleep(A.TIEMPO_QR_COMMAND_42CPI_MONOSPACE);
                                    break;
                                // An unmatched code under width 1 Monospace sleeps for nothing and
                                // still reaches the common return.
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Last font test for width 1. A font byte that is neither 0, Monospace
                            // nor SanSerif passes through with no sleep.
                            if (RetornoConfigFuente.bFuente == (byte)Dfiscal.DfisCalComParam.TipoFuente.SanSerif)
                            {
                                // The 42CPI SanSerif table. Example: width 1, SanSerif, comando 7
                                // sleeps for TIEMPO_CODEITF_COMMAND_42CPI_SANSERIF.
                                switch (comando)
                                {
                                    case 0:
                                        System.Threading.Thread.Sleep(A.TIEMPO_PRINT_COMMAND_42CPI_SANSERIF);
                                        break;
                                    case 1:
                                        System.Threading.Thread.Sleep(A.TIEMPO_GRAPH_COMMAND_42CPI_SANSERIF);
                                        break;
                                    case 2:
                                        System.Threading.Thread.Sleep(A.TIEMPO_TICKET_COMMAND_42CPI_SANSERIF);
                                        break;
                                    case 3:
                                        System.Threading.Thread.Sleep(A.TIEMPO_TICKET_LOOKUP_COMMAND_42CPI_SANSERIF);
                                        break;
                                    case 4:
                                        System.Threading.Thread.Sleep(A.TIEMPO_REPORT_COMMAND_42CPI_SANSERIF);
                                        break;
                                    case 5:
                                        System.Threading.Thread.Sleep(A.TIEMPO_AZTEC_COMMAND_42CPI_SANSERIF);
                                        break;
                                    case 6:
                                        System.Threading.Thread.Sleep(A.TIEMPO_CODE128_COMMAND_42CPI_SANSERIF);
                                        break;
                                    case 7:
                                        System.Threading.Thread.Sleep(A.TIEMPO_CODEITF_COMMAND_42CPI_SANSERIF);
                                        break;
                                    case 8:
                                        System.Threading.Thread.Sleep(A.TIEMPO_CODE93_COMMAND_42CPI_SANSERIF);
                                        break;
                                    case 9:
                                        System.Threading.Thread.Sleep(A.TIEMPO_PDF417_COMMAND_42CPI_SANSERIF);
                                        break;
                                    case 10:
                                        System.Threading.Thread.Sleep(A.TIEMPO_QR_COMMAND_42CPI_SANSERIF);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }

                }
                else
                {
                    // From here on the width is compared with TipoAnchoCarro members reached
                    // through the A alias, not with literals. A width byte that is neither 0 nor 1
                    // gets here first and is tested against CHAR_WIDTH_48 before CHAR_WIDTH_20 and
                    // CHAR_WIDTH_36.
                    if (RetornoConfigFuente.bAnchoCarro == (byte)A.TipoAnchoCarro.CHAR_WIDTH_48)
                    {
                        // The 48CPI width again tests font 0 first, so a zero font byte gets the
                        // 48CPI constants without a suffix.
                        if (RetornoConfigFuente.bFuente == 0)
                        {
                            // The plain 48CPI table. Example: width CHAR_WIDTH_48, font 0, comando
                            // 1 sleeps for TIEMPO_GRAPH_COMMAND_48CPI.
                            switch (comando)
                            {
                                case 0:
                                    System.Threading.Thread.Sleep(A.TIEMPO_PRINT_COMMAND_48CPI);
                                    break;
                                case 1:
                                    System.Threading.Thread.Sleep(A.TIEMPO_GRAPH_COMMAND_48CPI);
                                    break;
                                case 2:
                                    System.Threading.Thread.Sleep(A.TIEMPO_TICKET_COMMAND_48CPI);
                                    break;
                                case 3:
                                    System.Threading.Thread.Sleep(A.TIEMPO_TICKET_LOOKUP_COMMAND_48CPI);
                                    break;
                                case 4:
                                    System.Threading.Thread.Sleep(A.TIEMPO_REPORT_COMMAND_48CPI);
                                    break;
                                case 5:
                                    System.Threading.Thread.Sleep(A.TIEMPO_AZTEC_COMMAND_48CPI);
                                    break;
                                case 6:
                                    System.Threading.Thread.Sleep(A.TIEMPO_CODE128_COMMAND_48CPI);
                                    break;
                                case 7:
                                    System.Threading.Thread.Sleep(A.TIEMPO_CODEITF_COMMAND_48CPI);
                                    break;
                                case 8:
                                    System.Threading.Thread.Sleep(A.TIEMPO_CODE93_COMMAND_48CPI);
                                    break;
                                case 9:
                                    System.Threading.Thread.Sleep(A.TIEMPO_PDF417_COMMAND_48CPI);
                                    break;
                                case 10:
                                    System.Threading.Thread.Sleep(A.TIEMPO_QR_COMMAND_48CPI);
                                    break;
                                default:
                                    break;
                            }

                        }
                        else
                        {
                            // Monospace at 48CPI. As at the narrower widths, failing this test
                            // leads on to the SanSerif test and not to a default delay.
                            if (RetornoConfigFuente.bFuente == (byte)Dfiscal.DfisCalComParam.TipoFuente.Monospace)
                            {
                                // The 48CPI Monospace table. Example: CHAR_WIDTH_48, Monospace,
                                // comando 3 sleeps for
                                // TIEMPO_TICKET_LOOKUP_COMMAND_48CPI_MONOSPACE.
                                switch (comando)
                                {
                                    case 0:
                                        System.Threading.Thread.Sleep(A.TIEMPO_PRINT_COMMAND_48CPI_MONOSPACE);
                                        break;
                                    case 1:
                                        System.Threading.Thread.Sleep(A.TIEMPO_GRAPH_COMMAND_48CPI_MONOSPACE);
                                        break;
                                    case 2:
                                        System.Threading.Thread.Sleep(A.TIEMPO_TICKET_COMMAND_48CPI_MONOSPACE);
                                        break;
                                    case 3:
                                        System.Threading.Thread.Sleep(A.TIEMPO_TICKET_LOOKUP_COMMAND_48CPI_MONOSPACE);
                                        break;
                                    case 4:
                                        System.Threading.Thread.Sleep(A.TIEMPO_REPORT_COMMAND_48CPI_MONOSPACE);
                                        break;
                                    case 5:
                                        System.Threading.Thread.Sleep(A.TIEMPO_AZTEC_COMMAND_48CPI_MONOSPACE);
                                        break;
                                    case 6:
                                        System.Threading.Thread.Sleep(A.TIEMPO_CODE128_COMMAND_48CPI_MONOSPACE);
                                        break;
                                    case 7:
                                        System.Threading.Thread.Sleep(A.TIEMPO_CODEITF_COMMAND_48CPI_MONOSPACE);
                                        break;
                                    case 8:
                                        System.Threading.Thread.Sleep(A.TIEMPO_CODE93_COMMAND_48CPI_MONOSPACE);
                                        break;
                                    case 9:
                                        System.Threading.Thread.Sleep(A.TIEMPO_PDF417_COMMAND_48CPI_MONOSPACE);
                                        break;
                                    case 10:
                                        System.Threading.Thread.Sleep(A.TIEMPO_QR_COMMAND_48CPI_MONOSPACE);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                // This comparison names DfisCalComParam.TipoFuente without the
                                // Dfiscal prefix. It resolves through the using directive at the
                                // top to the same enum the other font tests use.
                                if (RetornoConfigFuente.bFuente == (byte)DfisCalComParam.TipoFuente.SanSerif)
                                {
                                    // The 48CPI SanSerif table. Example: CHAR_WIDTH_48, SanSerif,
                                    // comando 0 sleeps for TIEMPO_PRINT_COMMAND_48CPI_SANSERIF.
                                    switch (comando)
                                    {
                                        case 0:
                                            System.Threading.Thread.Sleep(A.TIEMPO_PRINT_COMMAND_48CPI_SANSERIF);
                                            break;
                                        case 1:
                                            System.Threading.Thread.Sleep(A.TIEMPO_GRAPH_COMMAND_48CPI_SANSERIF);
                                            break;
                                        case 2:
                                            System.Threading.Thread.Sleep(A.TIEMPO_TICKET_COMMAND_48CPI_SANSERIF);
                                            break;
                                        case 3:
                                            System.Threading.Thread.Sleep(A.TIEMPO_TICKET_LOOKUP_COMMAND_48CPI_SANSERIF);
                                            break;
                                        case 4:
                                            System.Threading.Thread.Sleep(A.TIEMPO_REPORT_COMMAND_48CPI_SANSERIF);
                                            break;
                                        case 5:
                                            System.Threading.Thread.Sleep(A.TIEMPO_AZTEC_COMMAND_48CPI_SANSERIF);
                                            break;
                                        case 6:
                                            System.Threading.Thread.Sleep(A.TIEMPO_CODE128_COMMAND_48CPI_SANSERIF);
                                            break;
                                        case 7:
                                            System.Threading.Thread.Sleep(A.TIEMPO_CODEITF_COMMAND_48CPI_SANSERIF);
                                            break;
                                        case 8:
                                            System.Threading.Thread.Sleep(A.TIEMPO_CODE93_COMMAND_48CPI_SANSERIF);
                                            break;
                                        case 9:
                                            System.Threading.Thread.Sleep(A.TIEMPO_PDF417_COMMAND_48CPI_SANSERIF);
                                            break;
                                        case 10:
                                            System.Threading.Thread.Sleep(A.TIEMPO_QR_COMMAND_48CPI_SANSERIF);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // CHAR_WIDTH_20 reuses the same 20CPI constants as the width 0 branch at
                        // the top. For every font and command, width 0 and CHAR_WIDTH_20 give the
                        // same delay.
                        if (RetornoConfigFuente.bAnchoCarro == (byte)A.TipoAnchoCarro.CHAR_WIDTH_20)
                        {
                            // Font 0 at CHAR_WIDTH_20 takes the plain 20CPI constants, just as
                            // font 0 does at width 0.
                            if (RetornoConfigFuente.bFuente == 0)
                            {
                                // Example: CHAR_WIDTH_20, font 0, comando 10 sleeps for
                                // TIEMPO_QR_COMMAND_20CPI, the same wait as width 0 with font 0
                                // and comando 10.
                                switch (comando)
                                {
                                    case 0:
                                        System.Threading.Thread.Sleep(A.TIEMPO_PRINT_COMMAND_20CPI);
                                        break;
                                    case 1:
                                        System.Threading.Thread.Sleep(A.TIEMPO_GRAPH_COMMAND_20CPI);
                                        break;
                                    case 2:
                                        System.Threading.Thread.Sleep(A.TIEMPO_TICKET_COMMAND_20CPI);
                                        break;
                                    case 3:
                                        System.Threading.Thread.Sleep(A.TIEMPO_TICKET_LOOKUP_COMMAND_20CPI);
                                        break;
                                    case 4:
                                        System.Threading.Thread.Sleep(A.TIEMPO_REPORT_COMMAND_20CPI);
                                        break;
                                    case 5:
                                        System.Threading.Thread.Sleep(A.TIEMPO_AZTEC_COMMAND_20CPI);
                                        break;
                                    case 6:
                                        System.Threading.Thread.Sleep(A.TIEMPO_CODE128_COMMAND_20CPI);
                                        break;
                                    case 7:
                                        System.Threading.Thread.Sleep(A.TIEMPO_CODEITF_COMMAND_20CPI);
                                        break;
                                    case 8:
                                        System.Threading.Thread.Sleep(A.TIEMPO_CODE93_COMMAND_20CPI);
                                        break;
                                    case 9:
                                        System.Threading.Thread.Sleep(A.TIEMPO_PDF417_COMMAND_20CPI);
                                        break;
                                    case 10:
                                        System.Threading.Thread.Sleep(A.TIEMPO_QR_COMMAND_20CPI);
                                        break;
                                    default:
                                        break;
                                }

                            }
                            else
                            {
                                // Monospace at CHAR_WIDTH_20 draws on the 20CPI Monospace
                                // constants shared with the width 0 branch.
                                if (RetornoConfigFuente.bFuente == (byte)Dfiscal.DfisCalComParam.TipoFuente.Monospace)
                                {
                                    // Example: CHAR_WIDTH_20, Monospace, comando 4 sleeps for
                                    // TIEMPO_REPORT_COMMAND_20CPI_MONOSPACE.
                                    switch (comando)
                                    {
                                        case 0:
                                            System.Threading.Thread.Sleep(A.TIEMPO_PRINT_COMMAND_20CPI_MONOSPACE);
                                            break;
                                        case 1:
                                            System.Threading.Thread.Sleep(A.TIEMPO_GRAPH_COMMAND_20CPI_MONOSPACE);
                                            break;
                                        case 2:
                                            System.Threading.Thread.Sleep(A.TIEMPO_TICKET_COMMAND_20CPI_MONOSPACE);
                                            break;
                                        case 3:
                                            System.Threading.Thread.Sleep(A.TIEMPO_TICKET_LOOKUP_COMMAND_20CPI_MONOSPACE);
                                            break;
                                        case 4:
                                            System.Threading.Thread.Sleep(A.TIEMPO_REPORT_COMMAND_20CPI_MONOSPACE);
                                            break;
                                        case 5:
                                            System.Threading.Thread.Sleep(A.TIEMPO_AZTEC_COMMAND_20CPI_MONOSPACE);
                                            break;
                                        case 6:
                                            System.Threading.Thread.Sleep(A.TIEMPO_CODE128_COMMAND_20CPI_MONOSPACE);
                                            break;
                                        case 7:
                                            System.Threading.Thread.Sleep(A.TIEMPO_CODEITF_COMMAND_20CPI_MONOSPACE);
                                            break;
                                        case 8:
                                            System.Threading.Thread.Sleep(A.TIEMPO_CODE93_COMMAND_20CPI_MONOSPACE);
                                            break;
                                        case 9:
                                            System.Threading.Thread.Sleep(A.TIEMPO_PDF417_COMMAND_20CPI_MONOSPACE);
                                            break;
                                        case 10:
                                            System.Threading.Thread.Sleep(A.TIEMPO_QR_COMMAND_20CPI_MONOSPACE);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    // SanSerif at CHAR_WIDTH_20. As elsewhere there is no else, so
                                    // any other font byte goes on to the return with no pause.
                                    if (RetornoConfigFuente.bFuente == (byte)DfisCalComParam.TipoFuente.SanSerif)
                                    {
                                        // Example: CHAR_WIDTH_20, SanSerif, comando 8 sleeps for
                                        // TIEMPO_CODE93_COMMAND_20CPI_SANSERIF.
                                        switch (comando)
                                        {
                                            case 0:
                                                System.Threading.Thread.Sleep(A.TIEMPO_PRINT_COMMAND_20CPI_SANSERIF);
                                                break;
                                            case 1:
                                                System.Threading.Thread.Sleep(A.TIEMPO_GRAPH_COMMAND_20CPI_SANSERIF);
                                                break;
                                            case 2:
                                                System.Threading.Thread.Sleep(A.TIEMPO_TICKET_COMMAND_20CPI_SANSERIF);
                                                break;
                                            case 3:
                                                System.Threading.Thread.Sleep(A.TIEMPO_TICKET_LOOKUP_COMMAND_20CPI_SANSERIF);
                                                break;
                                            case 4:
                                                System.Threading.Thread.Sleep(A.TIEMPO_REPORT_COMMAND_20CPI_SANSERIF);
                                                break;
                                            case 5:
                                                System.Threading.Thread.Sleep(A.TIEMPO_AZTEC_COMMAND_20CPI_SANSERIF);
                                                break;
                                            case 6:
                                                System.Threading.Thread.Sleep(A.TIEMPO_CODE128_COMMAND_20CPI_SANSERIF);
                                                break;
                                            case 7:
                                                System.Threading.Thread.Sleep(A.TIEMPO_CODEITF_COMMAND_20CPI_SANSERIF);
                                                break;
                                            case 8:
                                                System.Threading.Thread.Sleep(A.TIEMPO_CODE93_COMMAND_20CPI_SANSERIF);
                                                break;
                                            case 9:
                                                System.Threading.Thread.Sleep(A.TIEMPO_PDF417_COMMAND_20CPI_SANSERIF);
                                                break;
                                            case 10:
                                                System.Threading.Thread.Sleep(A.TIEMPO_QR_COMMAND_20CPI_SANSERIF);
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }

                        }
                        else
                        {
                            // The last width test. A width byte that matches none of the five
                            // tests causes no sleep at all and goes straight to the return.
                            if (RetornoConfigFuente.bAnchoCarro == (byte)A.TipoAnchoCarro.CHAR_WIDTH_36)
                            {
                                // Only Monospace has a 36CPI table. Font 0 and SanSerif at this
                                // width skip the sleep. Example: CHAR_WIDTH_36, font 0, comando 2
                                // returns TIEMPO_DEFAULT at once with no wait.
                                if (RetornoConfigFuente.bFuente == (byte)Dfiscal.DfisCalComParam.TipoFuente.Monospace)
                                {
                                    // The 36CPI Monospace table, with the same code numbering as
                                    // the other tables. Example: CHAR_WIDTH_36, Monospace, comando
                                    // 9 sleeps for TIEMPO_PDF417_COMMAND_36CPI_MONOSPACE.
                                    switch (comando)
                                    {
                                        case 0:
                                            System.Threading.Thread.Sleep(A.TIEMPO_PRINT_COMMAND_36CPI_MONOSPACE);
                                            break;
                                        case 1:
                                            System.Threading.Thread.Sleep(A.TIEMPO_GRAPH_COMMAND_36CPI_MONOSPACE);
                                            break;
                                        case 2:
                                            System.Threading.Thread.Sleep(A.TIEMPO_TICKET_COMMAND_36CPI_MONOSPACE);
                                            break;
                                        case 3:
                                            System.Threading.Thread.Sleep(A.TIEMPO_TICKET_LOOKUP_COMMAND_36CPI_MONOSPACE);
                                            break;
                                        case 4:
                                            System.Threading.Thread.Sleep(A.TIEMPO_REPORT_COMMAND_36CPI_MONOSPACE);
                                            break;
                                        case 5:
                                            System.Threading.Thread.Sleep(A.TIEMPO_AZTEC_COMMAND_36CPI_MONOSPACE);
                                            break;
                                        case 6:
                                            System.Threading.Thread.Sleep(A.TIEMPO_CODE128_COMMAND_36CPI_MONOSPACE);
                                            break;
                                        case 7:
                                            System.Threading.Thread.Sleep(A.TIEMPO_CODEITF_COMMAND_36CPI_MONOSPACE);
                                            break;
                                        case 8:
                                            System.Threading.Thread.Sleep(A.TIEMPO_CODE93_COMMAND_36CPI_MONOSPACE);
                                            break;
                                        case 9:
                                            System.Threading.Thread.Sleep(A.TIEMPO_PDF417_COMMAND_36CPI_MONOSPACE);
                                            break;
                                        case 10:
                                            System.Threading.Thread.Sleep(A.TIEMPO_QR_COMMAND_36CPI_MONOSPACE);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Every path joins here: those that slept, those that fell to a default case, and
            // those whose width or font had no table. All of them return the same constant, so the
            // value tells the caller nothing about which delay was applied.
            return A.TIEMPO_DEFAULT;
        }
        #endregion
    }
}
