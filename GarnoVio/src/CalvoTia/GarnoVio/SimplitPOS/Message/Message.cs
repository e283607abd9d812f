/*
 * Holds the user-facing texts of the point-of-sale service in English, Spanish and Portuguese and
 * hands out one of them by language code. The array-based methods each build a fresh array sized
 * by LanguagesCanti, put English at index 0, Spanish at 1 and Portuguese at 2, and return the
 * element that IdLanguages picks for the code. The methods after them reach the same result
 * through the private helper Texts, which takes the three strings as arguments. Every lang
 * parameter defaults to "ES" except in GetError, which requires one. Public static fields hold
 * fixed strings, error numbers, query placeholders and a program path; callers read them directly,
 * outside the language lookup.
 */
using System;
using System.Linq;

namespace CalvoTia.GarnoVio.SimplitPOS.Message
{
    /// <summary>
    /// All members are static and no instance state is used, so the class works as a lookup table
    /// shared by the whole process rather than as an object to create.
    /// </summary>
    public class Message
    {
        
        /// <summary>
        /// Sets the length of every per-call array. Each array-based method writes indexes 0, 1 and
        /// 2, so a value below 3 makes those writes throw IndexOutOfRangeException. A value above 3
        /// only adds slots that no lookup reaches, because IdLanguages returns only 0 to 2. The
        /// field is public, static and writable, so a change made anywhere affects every later call
        /// in the process.
        /// </summary>
        public static int LanguagesCanti = 3;

      
        /// <summary>
        /// Maps a language code to a slot index: "EN" to 0, "ES" to 1 and "PT" to 2. Matching is
        /// exact and case-sensitive, so "es" or "en-US" does not match any case.
        /// </summary>
        private static int IdLanguages(string css = "ES")
        {
            switch (css)
            {
                // The case order does not matter, but the slot numbers must match the order in
                // which every method fills its array: 0 English, 1 Spanish, 2 Portuguese. Changing
                // a number here without reordering every array would hand out the wrong language
                // without any error.
                case "ES":
                    {
                        return 1;
                    }


                case "EN":
                    {
                        return 0;
                    }


                case "PT":
                    {
                        return 2;

                    }

                // Any code that is not listed, including null and an empty string, resolves to
                // slot 2, the same slot as "PT". A caller that passes an unknown code gets the
                // slot 2 text, not the slot 1 text that the "ES" parameter default would give.
                default:
                    {
                        return 2;

                    }

            }

        }
        
        /// <summary>
        /// Worked trace: Succes() passes "ES", IdLanguages returns 1, and "Transacción exitosa"
        /// comes back. Succes("EN") returns index 0, "Successful transaction". Succes("en") falls
        /// to the default branch and returns the Portuguese text at index 2.
        /// </summary>
        public static string Succes(string lang = "ES")
        {
            // A new array is allocated on every call, so nothing is cached between calls. Only the
            // references are new; the string literals themselves are interned by the runtime, so
            // repeated calls return the same string instances.
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Successful transaction";
            mensajes[1] = "Transacción exitosa";
            mensajes[2] = "Transação bem-sucedida";
            // The index comes straight from IdLanguages and is therefore always 0, 1 or 2. This
            // read stays inside the array as long as LanguagesCanti is at least 3.
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Uses the same fill-then-index pattern as Succes. The returned text depends only on the
        /// code passed, never on any earlier call.
        /// </summary>
        public static string RegisterSucces(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "records created successfully";
            mensajes[1] = "registros creados satisfactoriamente";
            mensajes[2] = "registros criados com sucesso";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// The three texts describe one condition in three languages. Two callers that pass
        /// different codes for the same event get strings that do not compare equal.
        /// </summary>
        public static string MergeError(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "ERROR: Combination sale";
            mensajes[1] = "ERROR: venta con combinacion";
            mensajes[2] = "ERRO: venda com combinação";
            return mensajes[IdLanguages(lang)];
        }

        public static string MergeExError(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "ERROR: The product is assoc. to express menu ";
            mensajes[1] = "ERROR: El producto esta asoc. al menu express";
            mensajes[2] = "ERRO: venda com combinação";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Follows the standard three-slot lookup. With no argument it yields the Spanish sentence
        /// at index 1.
        /// </summary>
        public static string MergeSuccess(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "We need one more product to make a combination sale";
            mensajes[1] = "Necesitamos un producto mas para hacer la venta con combinacion";
            mensajes[2] = "Precisamos de mais um produto para fazer a venda com combinação";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// ConfigSucces, RegisterSucces and UpdateSucces return different texts for their three
        /// cases, so a caller chooses the method by the action that succeeded, not by a flag.
        /// </summary>
        public static string ConfigSucces(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "config created successful";
            mensajes[1] = "config creado satisfactoriamente";
            mensajes[2] = "config criado com sucesso";
            return mensajes[IdLanguages(lang)];
        }

        public static string UpdateSucces(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "records updated successfully";
            mensajes[1] = "registros actualizados satisfactoriamente";
            mensajes[2] = "registros atualizados com sucesso";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Callers that compare a returned text with another call's result must pass the same code
        /// to both. ErrorMessage("EN") and ErrorMessage() return different strings for the same
        /// condition.
        /// </summary>
        public static string ErrorMessage(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "There has been an error";
            mensajes[1] = "Ha ocurrido un error";
            mensajes[2] = "Ocorreu um erro";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// The text in each slot is a prefix of the matching slot of NotFoundInfoTry. A check with
        /// StartsWith on this result would therefore also match the longer message.
        /// </summary>
        public static string NotFoundInfo(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "No information found";
            mensajes[1] = "Información no encontrada";
            mensajes[2] = "Informação não encontrada";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Each slot names the username and the password together. The returned text does not
        /// reveal which of the two failed the check.
        /// </summary>
        public static string NotPassAuth(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Invalid username or password";
            mensajes[1] = "usuario o clave invalido";
            mensajes[2] = "nome de usuario ou senha inválidos";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// The Spanish slot holds exactly the same text as slot 1 of InvalidPinForUser, so with the
        /// default code these two methods return equal strings.
        /// </summary>
        public static string NotPinAuth(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Invalid pin";
            mensajes[1] = "clave enmascarada invalida";
            mensajes[2] = "nome de usuario ou senha inválidos";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Only describes the password rules as text; no password is checked here. Any change to
        /// the rule wording has to be made by hand in each slot, because nothing ties the three
        /// strings together.
        /// </summary>
        public static string NotPolitic(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Policiestablishing the new password: must contain characterslower case alphanumeric, has at least 8 characters, must contain at least a character number, must contain a character in upper case, cannot begin with A character number, one character lowercase cannot exceed 4 repeated characters";
            mensajes[1] = "Recuerde que la política para establecer la nueva clave: debe contener carácteres alfanuméricos en minuscula, tiene que tener mínimo 8 caracteres, debe contener por lo menos un carácter numérico, debe contener un carácter en mayúscula, no puede comenzar con un carácter numérico, un carácter en minúscula no puede exceder en 4 caracteres repetidos";
            mensajes[2] = "Lembre-se que a política para o estabelecimento da nova senha: devem conter caracteres alfanuméricos minúsculas, tem que ter pelo menos 8 caracteres, deve conter pelo menos um caractere numérico, deve conter um caracter em maiúsculo, não pode começar com um dígito caractere, um caractere minúsculo não pode ultrapassar 4 caracteres repetidos";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Same lookup as NotFoundInfo. Worked example: NotFoundInfoTry("EN") returns "No
        /// information found, please try again later or contact technical service", which begins
        /// with NotFoundInfo("EN").
        /// </summary>
        public static string NotFoundInfoTry(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "No information found, please try again later or contact technical service";
            mensajes[1] = "Información no encontrada, por favor intente de nuevo más tarde o comuniquese con el servicio técnico";
            mensajes[2] = "Informação não encontrada, por favor, tente novamente mais tarde ou entre em contato com o serviço técnico";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Follows the standard lookup. An unrecognised code such as "FR" returns the Portuguese
        /// text at index 2, not the Spanish default.
        /// </summary>
        public static string ErrorInRequest(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Error in the request, check the send parameters";
            mensajes[1] = "Error en la solicitud verificación parametros de envio";
            mensajes[2] = "Erro na solicitação de verificação parâmetros enviar";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// ErrorInUpdate names duplicated records as the cause in every slot. ErrorInCreate names
        /// an already created record, so the two are not interchangeable for create and update
        /// paths.
        /// </summary>
        public static string ErrorInUpdate(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Error while updating, duplicated records";
            mensajes[1] = "Error en actualización, registros duplicados";
            mensajes[2] = "Erro ao atualizar, registros duplicados";
            return mensajes[IdLanguages(lang)];
        }

        public static string ErrorInCreate(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "An error occurred while creating, this record has already been created";
            mensajes[1] = "Ha ocurrido un error mientras se creaba, este registro ya ha sido creado.";
            mensajes[2] = "Ocorreu um erro durante a criação, este registro já foi criado";
            return mensajes[IdLanguages(lang)];
        }

        public static string ExErrorPutTable(string lang = "ES")
        {

            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Error pulling data from the received table, could be that is blocked";
            mensajes[1] = "Error pulling data from the received table, could be that is blocked";
            mensajes[2] = "Ocorreu um erro durante a criação, este registro já foi criado";
            return mensajes[IdLanguages(lang)];
         
        }

        /// <summary>
        /// Standard three-slot lookup. The text states no cause in any language.
        /// </summary>
        public static string ErrorPutTable(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Error pulling table,unspecified";
            mensajes[1] = "Error jalando tabla, no especificado";
            mensajes[2] = "Erro de puxar tabela, não especificado";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// The sentence covers reading, modifying and changing state in one text. The method has no
        /// parameter to narrow it to one action.
        /// </summary>
        public static string AccesDenied(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "You do not have permissions to get these data, can not modify or change state.";
            mensajes[1] = "No tiene permisos para obtener estos datos, no puede modificar o cambiar de estado.";
            mensajes[2] = "Você não tem permissões para obter esses dados, não pode modificar ou alterar o estado.";
            return mensajes[IdLanguages(lang)];
        }

        public static string ConfigDetailEmpty(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The configuration does not have associated printers, check in the information management Fiscal printers";
            mensajes[1] = "La configuración no tiene impresoras asociadas, verifique en la gestión de informacion impresoras Fiscales";
            mensajes[2] = "A configuração não tem impressoras associadas, verifique na gestão de informação Impressoras fiscais";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// All three texts spell the expected format as dd-mm-yyyy. A different date format
        /// therefore means editing each slot. The method itself parses no dates.
        /// </summary>
        public static string InvalidFormatDate(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Invalid date format, please type dd-mm-yyyy";
            mensajes[1] = "Formato invalido de fecha, por favor escriba dd-mm-yyyy";
            mensajes[2] = "Formato de data inválido, por favor digite dd-mm-yyyy";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Returns only the message; no data is inspected here. The choice of language follows the
        /// usual IdLanguages mapping.
        /// </summary>
        public static string CorruptData(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Received corrupted data, please check the parameters.";
            mensajes[1] = "Datos corruptos recibidos, por favor verifique los parametros.";
            mensajes[2] = "Dados corrompidos recebidos, favor verificar os parâmetros.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Follows the standard lookup. With "PT" or any unlisted code the third slot is returned.
        /// </summary>
        public static string EmptyFields(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Found empty fields, this is not allowed.";
            mensajes[1] = "Se han encontrado campos vacios, esto no está permitido.";
            mensajes[2] = "Foram encontrados campos em branco, isso não é permitido.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Uses the odd name UserRegisterdedAlready as it stands; callers must spell it the same
        /// way. The lookup is the usual fill-then-index pattern.
        /// </summary>
        public static string UserRegisterdedAlready(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "This username is already registered in the database, please choose another";
            mensajes[1] = "Este nombre de usuario ya está registrado en la base de datos, por favor elige otra";
            mensajes[2] = "Este nome de usuário já está registrado no banco de dados, por favor escolha outro";
            return mensajes[IdLanguages(lang)];
        }

        public static string InvalidPinForUser(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Invalid pin for this user";
            mensajes[1] = "clave enmascarada invalida";
            mensajes[2] = "Senha mascarada para este usuário";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Paired in meaning with UserRegisterdedAlready but for the PIN. Each returns its own
        /// array, so the two never share state.
        /// </summary>
        public static string PINRegisterdedAlready(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "This pin is already registered in the database, please choose another.";
            mensajes[1] = "Este pin enmascarado ya está registrado en la base de datos, por favor elige otro.";
            mensajes[2] = "Este pino mascarado já está registrado no banco de dados, por favor escolha outro.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Standard lookup. The Spanish text at index 1 is what a call with no argument returns.
        /// </summary>
        public static string CB_NotFoundInCashBox(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "No active cash box for this user.";
            mensajes[1] = "No hay caja de cobros activa para este Usuario.";
            mensajes[2] = "Não há caixa de cobranças ativado para este usuário";
            return mensajes[IdLanguages(lang)];
        }

        public static string CB_UserNotFound(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "This user does not exist.";
            mensajes[1] = "Este usuario no existe.";
            mensajes[2] = "Este usuário não existe.";
            return mensajes[IdLanguages(lang)];
        }

        public static string CB_NotFoundInDenom(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "This cash box have not manage multi denominations.";
            mensajes[1] = "Esta caja no está administrando multi denominaciones.";
            mensajes[2] = "Faltando multi denominações nesta caixa.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Short label rather than a sentence: no slot ends in a full stop, unlike the
        /// sentence-style texts of most other methods.
        /// </summary>
        public static string CB_Cash(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Cash";
            mensajes[1] = "Efectivo ";
            mensajes[2] = "Dinheiro";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Another label-style text without final punctuation. It comes from the same three-slot
        /// lookup.
        /// </summary>
        public static string CB_CashBase(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Cash box base";
            mensajes[1] = "Caja de efectivo apertura";
            mensajes[2] = "Caixa de dinheiro para abertura";
            return mensajes[IdLanguages(lang)];
        }

        public static string CB_CashClousure_tittle(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Cash box clousure";
            mensajes[1] = "Caja de efectivo cierre";
            mensajes[2] = "Caixa de dinheiro para fechamento";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Standard lookup for a long sentence. The text is returned whole, with no placeholder to
        /// fill.
        /// </summary>
        public static string CB_CashClousureUser_ErrorConsol(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "An error occurred while trying to create the report of the information concerning the consoles by operator.";
            mensajes[1] = "Ocurrió un error al tratar de formar el reporte de la información concerniente a los consoles por operador.";
            mensajes[2] = "Ocorreu um erro ao tentar formar o relatório de informações sobre os consoles por operador.";
            return mensajes[IdLanguages(lang)];
        }

        public static string CB_CashClousureUser_title(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "report closing operator cash box";
            mensajes[1] = "Reporte de cierre de caja de cobradores";
            mensajes[2] = "Caixa de dinheiro para fechamento";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Longest of the cash-box texts. It is still one string per language, chosen by
        /// IdLanguages exactly like the short ones.
        /// </summary>
        public static string CB_ReverseCashBox(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Error when disassembling the cash box you must go to the collection boxes in which you are for each console to perform the separation of collection boxes manually, until this procedure is completed do not proceed to create the new cash boxes.";
            mensajes[1] = "Ocurrió un error al desarmar la caja de cobros temporal, debe acceder a las cajas de cobros en las que se encuentra para cada console para realizar la separación de cajas de cobros manualmente, hasta que no se concluya con este procedimiento no proceda a la creación de las nuevas cajas de cobros.";
            mensajes[2] = "Ocorreu um erro ao desmontar o caixa temporário, você precisa acessar os caixas em que você está inserido para cada console para executar a separação dos caixas manualmente, até que esse procedimento seja concluído, não proceda com a criação de novos caixas.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Standard lookup. With no argument the result is "Cliente no encontrado.".
        /// </summary>
        public static string CL_NotFoundClient(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "No customer found.";
            mensajes[1] = "Cliente no encontrado.";
            mensajes[2] = "Cliente não encontrado.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// The required fields ident, name and last name appear as literal words inside each text.
        /// They are not parameters and are not filled in by this method.
        /// </summary>
        public static string CL_RegisterClient(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "An error ocurred while trying to create / update this client, the fields ident, name and last name are required.";
            mensajes[1] = "Ocurrió un error al tratar de crear / actualizar este cliente, los campos ident, nombre y apellido son requeridos.";
            mensajes[2] = "Ocorreu um erro ao tentar criar / atualizar este cliente, os campos ident, nome e sobrenome são necessários.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// COMP_NotFoundCompany is for a lookup that returned nothing, while COMP_ErrorGetCompany
        /// below is for a lookup that failed. The texts differ in each slot.
        /// </summary>
        public static string COMP_NotFoundCompany(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "With the information provided, no information was found about the company record.";
            mensajes[1] = "Con la información suministrada, no se encontraron información sobre la ficha de la empresa.";
            mensajes[2] = "Com as informações fornecidas, nenhuma informação foi encontrada sobre o registro da empresa.";
            return mensajes[IdLanguages(lang)];
        }

        public static string COMP_ErrorGetCompany(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "An error occurred while trying to obtain the information corresponding to the company record.";
            mensajes[1] = "Ocurrió un error al tratar de obtener la información correspondiente a la ficha de la empresa.";
            mensajes[2] = "Ocorreu um erro ao tentar obter as informações correspondentes ao registro da empresa.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// DB_ServerRequired, DB_UserRequired and DB_PassRequired each name one required value. A
        /// caller needing to report several of them calls each method separately and joins the
        /// results.
        /// </summary>
        public static string DB_ServerRequired(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Database Server Required";
            mensajes[1] = "Servidor de Base de Datos Requerido";
            mensajes[2] = "Servidor de Banco de Dados Necessário";
            return mensajes[IdLanguages(lang)];
        }

        public static string DB_UserRequired(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Database user required";
            mensajes[1] = "Usuario de la base de datos Requerido";
            mensajes[2] = "Requerido o usuário do banco de dados";
            return mensajes[IdLanguages(lang)];
        }

        public static string DB_PassRequired(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Required database password";
            mensajes[1] = "Contraseña de base de datos Requerida";
            mensajes[2] = "Senha de banco de dados necessária";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// "Authenticated" is kept as a literal word in the English and Spanish texts. The slot is
        /// picked by IdLanguages as usual.
        /// </summary>
        public static string DB_SorryImposibleSave(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Sorry, it is not possible to record the configuration of the new DB. Please verify the data or if the SQL server allows Authenticated access.";
            mensajes[1] = "Disculpe, no es posible registrar la configuración de la nueva BD. Por favor verifique los datos o si el servidor SQL permite acceso Authenticated.";
            mensajes[2] = "Desculpe, não é possível gravar a configuração do novo BD. Por favor, verifique os dados ou se o servidor SQL permite acesso autenticado.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Standard lookup. Each slot holds two sentences returned as one string.
        /// </summary>
        public static string DB_SuccesSave(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Setting successfully recorded. It is not recommended changing this setting frequently";
            mensajes[1] = "Configuración registrada exitosamente. No es recomendable cambiar con frecuencia esta configuración";
            mensajes[2] = "Configuração registrada com sucesso. Não é recomendável alterar essa configuração com frequência";
            return mensajes[IdLanguages(lang)];
        }

        public static string DB_ErrorGetDataConfig(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Currently there is no setting for integration, this will be done for the first time.";
            mensajes[1] = "Actualmente no existe configuración para integración, este se hará por primera vez.";
            mensajes[2] = "Configuração registrada com sucesso. Não é recomendável alterar essa configuração com frequência";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Standard lookup. "localhost" is literal text in every slot.
        /// </summary>
        public static string Ima_SuccesLoad(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Upload successfully recorded, be sure to have all the images correctly uploaded, also in localhost if you are also using it";
            mensajes[1] = "Carga exitosa registrada, asegúrese de tener todas las imágenes correctamente subidas, también en localhost si estás usándolo también";
            mensajes[2] = "Carregamento bem-sucedido registrado, certifique-se de que todas as imagens estejam carregadas corretamente, também em localhost se você também estiver usando";
            return mensajes[IdLanguages(lang)];
        }

        public static string Ima_SuccesDelete(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Images deleted successfully, have to be uploaded again images required to appear in the menu/directories";
            mensajes[1] = "Imágenes eliminadas exitosamente, tiene que volverse a subir las imágenes requeridas para que aparezcan en el menú/directorios";
            mensajes[2] = "Imagens excluídas com sucesso, tem que ser renviadas as imagens necessárias para aparecer no menu/diretórios";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// 'imaX.jpg' is literal text in each slot, quotes included. This method substitutes
        /// nothing into it.
        /// </summary>
        public static string Ima_ErrorBadFormat(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "There can not be an item without image, there was a problem trying to add 'imaX.jpg' image to each item of the table.If you have finalized the process of uploading images, please go to the menu or directory and manually add the corresponding image 'imaX.jpg' to the items that do not have an associated image";
            mensajes[1] = "No puede haber un item sin imagen, hubo un problema al tratar de añadir a cada item de la tabla la imagen 'imaX.jpg'. Si ha finalizado el proceso de subida de imágenes, por favor, entre en el menú o directorio y agregue manualmente la imagen correspondiente 'imaX.jpg' a los items que no tengan una imagen asociada";
            mensajes[2] = "Não pode haver um item sem imagem, houve um problema ao tentar adicionar a imagem 'imaX.jpg' a cada item da tabela. Se você terminou o processo de upload de imagens, entre no menu ou no diretório e adicione manualmente a imagem correspondente 'imaX.jpg' aos itens que não possuem imagem associada";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Both 'imaX.jpg' and 'BELengthResponse.IdResult' appear literally in every slot. The
        /// count of uploaded images is not part of this string, and the method takes no argument
        /// for it.
        /// </summary>
        public static string Ima_qtySuccesUpload(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Upload successfully recorded, be sure to have all the images correctly uploaded, also in localhost if you are also using it. For the items that do not have registered images the corresponding 'imaX.jpg' image has been added if it exists, if not, please go to the directory to see which tItem ids have missing images, that image is required to appear in the menu or directory. In the same way review 'BELengthResponse.IdResult' to see the amount of images that were successfully uploaded";
            mensajes[1] = "Carga exitosa registrada, asegúrese de tener todas las imágenes correctamente subidas, también en localhost si estás usándolo también. Para los items que no tengan imágenes registradas se les ha añadido la imagen 'imaX.jpg' correspondiente si es que existe, sino,  por favor, entre en el directorio para ver a cuales id's de tItem les faltan imágenes, esa imagen es necesaria para que aparezca en el menú o directorio. De la misma manera revise 'BELengthResponse.IdResult' para ver la cantidad de imágenes que fueron subidas de manera exitosa";
            mensajes[2] = "Carregamento bem-sucedido registrado, certifique-se de que todas as imagens estejam carregadas corretamente, também em localhost se você também estiver usando. Para itens que não possuem imagens registradas, a imagem correspondente 'imaX.jpg' foi adicionada, caso exista, caso contrário, vá para o diretório para ver quais itemid's estão sem imagens, essa imagem é necessária para aparecer no menu ou diretório. Da mesma forma revise 'BELengthResponse.IdResult' para ver a quantidade de imagens que foram carregadas com sucesso";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Standard lookup. Ite_ItemNotFound, Ite_IncorrectCode and Ite_NotFoundInCategory return
        /// separate texts, so the caller picks the method that fits the case.
        /// </summary>
        public static string Ite_ItemNotFound(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Item not found";
            mensajes[1] = "item no encontrado";
            mensajes[2] = "item não encontrado";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Short text without a final full stop in any slot. It comes from the usual
        /// fill-then-index pattern.
        /// </summary>
        public static string Ite_IncorrectCode(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Incorrect Code";
            mensajes[1] = "Codigo incorrecto";
            mensajes[2] = "Código Incorreto";
            return mensajes[IdLanguages(lang)];
        }

        public static string Ite_NotFoundInCategory(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "No item associated with this category";
            mensajes[1] = "No hay Items asociados a esta categoría";
            mensajes[2] = "Nenhum Item para esta categoria";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Standard lookup. With no argument the result is "no encontradas operaciones".
        /// </summary>
        public static string OP_NotFoundOper(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "No operation found";
            mensajes[1] = "no encontradas operaciones";
            mensajes[2] = "nenhuma operação encontrada";
            return mensajes[IdLanguages(lang)];
        }

        public static string PER_NotFoundUser(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "no users found";
            mensajes[1] = "no encontrados usuarios";
            return mensajes[IdLanguages(lang)];
        }

        public static string Log_IncorrectPass(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Incorrect password, in case you have forgotten your password remember that the password will be your password for payment";
            mensajes[1] = "Contraseña incorrecta, en caso de que haya olvidado su contraseña recuerde que la contraseña será su clave de cobro";
            return mensajes[IdLanguages(lang)];
        }

        public static string IncorrectPass(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Incorrect password";
            mensajes[1] = "Clave incorrecta";
            mensajes[2] = "Senha mascarada para este usuário";
            return mensajes[IdLanguages(lang)];
        }

        public static string SAL_SuccesDoc(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Sales document successful";
            mensajes[1] = "Documento de venta correcto";
            return mensajes[IdLanguages(lang)];
        }

        public static string SAL_SuccesFact(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Successful invoice";
            mensajes[1] = "Factura correcta";
            return mensajes[IdLanguages(lang)];
        }

        public static string SAL_SuccesDevol(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Successful refund, verify the return of goods and the return of the corresponding funds if applicable";
            mensajes[1] = "Devolución realizada correctamente, verifique la devolución de la mercancía y la devolución de los fondos correspondientes de ser el caso";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// "ADMIN/CONFIG/AnulBack" is literal text inside the messages. This method does not read
        /// that setting.
        /// </summary>
        public static string SAL_SuccesCreditNoteAnul(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Invoice canceled correctly, verify the return of the merchandise if so. Through a CONFIG you can also request the cash back (ADMIN/CONFIG/AnulBack)";
            mensajes[1] = "Factura anulada correctamente, verifique la devolución de la mercancía de ser así. A través de un CONFIG también puede solicitar el devolutivo de efectivo (ADMIN/CONFIG/AnulBack)";
            return mensajes[IdLanguages(lang)];
        }

        public static string SAL_SuccesDeliveryNote(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Delivery note created successfully";
            mensajes[1] = "Nota de entrega creada exitosamente";
            return mensajes[IdLanguages(lang)];
        }

        public static string SAL_SuccesDeliveryNoteAnul(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Remission note successfully canceled";
            mensajes[1] = "Nota de entrega anulada exitosamente";
            return mensajes[IdLanguages(lang)];
        }

        public static string SAL_SuccesOrder(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Order successfully generated";
            mensajes[1] = "Orden generada satisfactoriamente";
            return mensajes[IdLanguages(lang)];
        }

        public static string SAL_SuccesBudget(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Budget generated successfully";
            mensajes[1] = "Presupuesto generado satisfactoriamente";
            return mensajes[IdLanguages(lang)];
        }

        public static string SAL_SuccesWaitDoc(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Waiting for document to be generated, when document is created you will be notificated";
            mensajes[1] = "Esperando a que el documento sea generado, cuando el documento haya sido creado se te notificará";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Returns only a message; no document is checked here. The index comes from IdLanguages
        /// like every other lookup.
        /// </summary>
        public static string SAL_FailDoc(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Error in document generation, verify if the description of the document meets legal requirements";
            mensajes[1] = "Error en la generación del documento, verifique si la descripción del documento cumple los requisitos legales";
            return mensajes[IdLanguages(lang)];
        }

        public static string SAL_DetailEmpty(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Sales without lines are not allowed";
            mensajes[1] = "No se permiten ventas sin lineas";
            return mensajes[IdLanguages(lang)];
        }

        public static string SAL_ErrorInternal(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Hardware communication error, possibly no printer accessible, request service immediately";
            mensajes[1] = "Error de comunicación hardware, posiblemente no impresora accesible, solicite servicio inmediatamente";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Prn_ErrorInPrintPdf and Prn_ErrorInSavePdf describe two different conversion steps.
        /// Callers select the method by the step that failed.
        /// </summary>
        public static string Prn_ErrorInPrintPdf(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Citrix failure, error in conversion from pdfprint to jpg";
            mensajes[1] = "Fallo de citrix, error en conversión de pdfprint a jpg";
            return mensajes[IdLanguages(lang)];
        }

        public static string Prn_ErrorInSavePdf(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Citrix failure, error in conversion from pdf to pdfprint";
            mensajes[1] = "Fallo de citrix, error en conversión de pdfprint a pdf";
            return mensajes[IdLanguages(lang)];
        }

        public static string LD_ProccesDocument(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Document processed successfully, server time updated";
            mensajes[1] = "Documento procesado satisfactoriamente, tiempo del servidor actualizado";
            return mensajes[IdLanguages(lang)];
        }

        public static string Fav_Added(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "A favorite added";
            mensajes[1] = "Favorito añadido";
            return mensajes[IdLanguages(lang)];
        }

        public static string Fav_Removed(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Favorite removed";
            mensajes[1] = "Favorito eliminado";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Fav_TheItem, Fav_hasbeen and Fav_favorite each return a fragment with no leading or
        /// trailing space. A caller that joins them into a sentence must add the spaces itself.
        /// </summary>
        public static string Fav_TheItem(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The item";
            mensajes[1] = "El item";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Fragment meant to stand between other Fav_ texts. It is looked up with the same code
        /// rules as the rest.
        /// </summary>
        public static string Fav_hasbeen(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "has benn";
            mensajes[1] = "ha sido";
            return mensajes[IdLanguages(lang)];
        }

        public static string Fav_favorite(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "favorite";
            mensajes[1] = "favorita";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Standard lookup. The texts for index 0 and index 1 are identical.
        /// </summary>
        public static string Fav_ErrorAddFavorite(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Error the item is in the favorites managemente";
            mensajes[1] = "Error the item is in the favorites managemente";
            return mensajes[IdLanguages(lang)];
        }

        public static string Boffice_ErrorGetBoffice(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Error obtaining financial indors";
            mensajes[1] = "Error obteniendo indicadores financieros";
            return mensajes[IdLanguages(lang)];
        }

        public static string Permisson_SuccesUpdate(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Operators update persmissions successfuly";
            mensajes[1] = "Permisos de Operadores actualizado exitosamente";
            return mensajes[IdLanguages(lang)];
        }

        public static string Permisson_ErrorInDefault(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "An error occurred while trying to create the roles by default for operators";
            mensajes[1] = "Ocurrió un error al tratar de crear los roles por defecto para los Operadores";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// "TablesInAssemble" is literal text in both sentences. The method does not refer to any
        /// table.
        /// </summary>
        public static string DB_ErrorInAsm(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "An error occurred while trying assemble the table's database track , this way the creation of the TablesInAssemble for the management of orders will be limited, if there are any doubts you can contact with the technical service";
            mensajes[1] = "Ocurrió un error al tratar de armarse la pista de bases de datos de tablas, de esta manera la creación de las TablesInAssemble para la gestión de las ordenes se verá limitada, si hay alguna duda puede contactar con el servicio técnico";
            return mensajes[IdLanguages(lang)];
        }

        public static string Stat_NotFound(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "no merchant records are found";
            mensajes[1] = "no se encuentran registro del comerciante";
            return mensajes[IdLanguages(lang)];
        }

        public static string Stat_NotFoundConfig(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "the merchant does not have configuration records, verify by the ADMIN interface and establish the configurations";
            mensajes[1] = "el comerciante no tiene registros de configuración verifique por la interfaz ADMIN y establezca las configuraciones";
            return mensajes[IdLanguages(lang)];
        }

        public static string Stat_NotFoundConfigPrint(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The merchant does not have records of the configuration of the printers, verify by the ADMIN interface and add the details of the register of the printers to the configuration by ADMIN, if in doubt you can contact technical scrvice";
            mensajes[1] = "El comerciante no tiene los registro de las de las configuraciones de las impresoras fiscales, verifique por la interface de ADMIN y agregue los detalles del registro de las impresoras a la configurción por ADMIN, si tiene alguna duda puede contactar con el servicio técnico";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Standard lookup. The English and Spanish texts give different advice, so the result
        /// depends on the code as well as the language.
        /// </summary>
        public static string Stat_ExistName(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "This shortName is associated with another merchant ID, verify the uniqueness of the shortName";
            mensajes[1] = "El nombre corto está asociado a otro merchantid, verifique la exclusividad del sudbominio, puede colocar el campo de subdominio del merchant a cero";
            return mensajes[IdLanguages(lang)];
        }

        public static string Stat_VerifyLicense(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The license is not active, it may be defective or expired, you can request technical assistance through our attention channels";
            mensajes[1] = "La licencia no está activa, puede que este defectuosa o caducada puede solicitar asistencia técnica a través de nuestros canales de atención";
            return mensajes[IdLanguages(lang)];
        }

        public static string Stat_RegisterSucces(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            // 'KX' is literal text in each slot and is not replaced with a value.
            mensajes[0] = "The merchant was registered successfully. Remember to make changes to the configuration as well as to create the corresponding 'KX' if required";
            mensajes[1] = "El comerciante se registró satisfactoriamente recuerde hacer los cambios a la configuración así como crear los 'KX' correspondientes de ser requerido";
            return mensajes[IdLanguages(lang)];
        }

        public static string Stat_LimitSlots(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The merchant has exceeded the quantity of free slots allowed, verify the condition of the license, contract the number of free slots or if the user does not exist. In case of problems with the license, you may request technical assistance through our care channels";
            mensajes[1] = "El comerciante ha excedido la cantidad de slots libres permitidos verifique la condición de la licencia, contrate la cantidad de slots libres permitidos o si el usuario no existe, en caso de relacionado con la licencia puede solicitar asistencia técnica a través de nuestros canales de atención";
            return mensajes[IdLanguages(lang)];
        }

        public static string Stat_Update(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Merchant updated successfully";
            mensajes[1] = "El comerciante fue actualizado satisfactoriamente";
            return mensajes[IdLanguages(lang)];
        }

        public static string Stat_LoadSuccess(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Merchant was successfully uploaded, registration information was copied to output path for client configuration upload";
            mensajes[1] = "El comerciante se cargó satisfactoriamente, la información del registro se copió al path de salida para la carga de configuración para cliente";
            return mensajes[IdLanguages(lang)];
        }

        public static string Sheet_NoConfig(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            // "IDX" is literal text naming an identifier. The method only returns the sentence.
            mensajes[0] = "You can not create tables without any associated column layout, please create the layout and paste the logical identifier (IDX) in the table setting";
            mensajes[1] = "No se puede crear mesas sin cualquier trazado de columna asociada, por favor crear el diseño y pegar el identificador lógico (IDX) en la configuración de tabla";
            return mensajes[IdLanguages(lang)];
        }

        public static string Sheet_NoData(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "You canot create new tables when a sale exists, first you must do COLSE SHEET POST SALE or CLOSE SALE POST SHEET";
            mensajes[1] = "No se puede crear una nueva mesa mientras existan ventas, primeros debe cerrar las mesas con cobro o cerrar las ventas que esten relacionadas con mesas";
            return mensajes[IdLanguages(lang)];
        }

        public static string Table_NoData(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Table not have data, please close table or cancel sale";
            mensajes[1] = "Mesa sin datos, por favor cierre la mesa o cancele la venta";
            return mensajes[IdLanguages(lang)];
        }

        public static string Sheet_NoConfigWithSale(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "You cannot create tables without an associated graph, please add the positions of the tables by means of the configuration of each table and paste the identifier IDX in the sector";
            mensajes[1] = "No se puede crear tables sin un grafico asociado, por favor añada las posiciones de las mesas mediante la configuración de cada mesa y pegue el identificador IDX en el sector";
            return mensajes[IdLanguages(lang)];
        }

        public static string Sheet_CleanDataSucces(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            // Sheet_CleanDataSucces and Sheet_CleanDataError pair up as the success and failure
            // texts of one operation. They remain separate lookups.
            mensajes[0] = "All logical data of tables and sales linked to tables have been removed successfully";
            mensajes[1] = "Todos los datos lógicos de tablas y ventas vinculadas a mesas han sido eliminados exitosamente";
            return mensajes[IdLanguages(lang)];
        }

        public static string Sheet_CleanDataError(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Error deleting logical data files";
            mensajes[1] = "Error al eliminar archivos de datos lógicos";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// DeleteSheetAll and DeleteSheet return different texts: the first covers the graph and
        /// the tables, the second the graph alone.
        /// </summary>
        public static string DeleteSheetAll(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "All graph and table information deleted successfully";
            mensajes[1] = "Toda la informacion del grafico y tablas eliminada exitosamente";
            mensajes[2] = "Todas as informações do gráfico e das tabelas excluídas com sucesso";
            return mensajes[IdLanguages(lang)];
        }

        public static string DeleteSheet(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The graph information was successfully deleted when you register your first table, the graphic configuration will be established";
            mensajes[1] = "La información del grafico eliminada exitosamente cuando registre su primera mesa, se establecerá la configuración del grafico";
            mensajes[2] = "A informação do gráfico foi excluída com sucesso quando você registrar sua primeira tabela, a configuração do gráfico será estabelecida";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Standard lookup. The advertising texts ErrorAnullmentAdv and ErrorInsertAdv differ in
        /// each slot.
        /// </summary>
        public static string ErrorAnullmentAdv(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Error in the cancellation of the most recent advertising registry, contact the technical support to vrefify the status, if necessary.";
            mensajes[1] = "Error en la anulación del ultimo registro de publicidad, contacte con el soporte técnico para que ustedes verifiquen el estado de la publicidad si hiciera falta.";
            mensajes[2] = "Erro no cancelamento do último registro de publicidade, entre em contato com o suporte técnico para que você verifique o estado da publicidade se necessário.";
            return mensajes[IdLanguages(lang)];
        }

        public static string ErrorInsertAdv(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "There was an error registering the advertisement, contact the technical support to verify the status if necessary.";
            mensajes[1] = "Hubo un error registrando la publicidad, contacte con el soporte técnico para que ustedes verifiquen el estado si hiciera falta.";
            mensajes[2] = "Houve um erro ao registrar a publicidade, entre em contato com o suporte técnico para que você verifique o estado, se necessário.";
            return mensajes[IdLanguages(lang)];
        }

        public static string ErrorProcessCommand(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "There was an error executing the process, the components correspond to the temporarily unmounted data, for this reason the data can not be displayed.";
            mensajes[1] = "Hubo un error ejecutando el proceso, los componentes corresponden a la data armada temporalmente, por esta razón no se puede visualizar la data.";
            mensajes[2] = "Houve um erro ao executar o processo, os componentes correspondem aos dados temporariamente desmontados, por esse motivo os dados não podem ser exibidos.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Uses the name senMessage as it stands, lowercase first letter included. The lookup is
        /// the usual three-slot pattern.
        /// </summary>
        public static string senMessage(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Your message has been sent successfully.";
            mensajes[1] = "Su mensaje ha sido enviado satisfactoriamente.";
            mensajes[2] = "Sua mensagem foi enviada com sucesso.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// "nivelauth" is literal text in every slot, not a value inserted by this method.
        /// </summary>
        public static string ErrorInNivelAuth(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "There was an error changing the nivelauth please check the comunications service.";
            mensajes[1] = "Error cambiando el nivelauth por favor verifique el servicio de comunicaciones.";
            mensajes[2] = "Houve um erro ao alterar o nivelauth, verifique o serviço de comunicações.";
            return mensajes[IdLanguages(lang)];
        }

        public static string AssignedSellerOnCustomer(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The customer must have an assigned operator(seller), please change of seller for this customer or you can change the configuration of the system so that the operator is assigned by default if there is no have assigned";
            mensajes[1] = "El cliente debe tener un operador(vendedor) asignado, por favor cambie de vendedor a este cliente o puede cambiar la configuración del sistema para que el operador se asigne por defecto si no lo hay";
            mensajes[2] = "O cliente deve ter um operador designado (vendedor), altere o vendedor para este cliente ou altere a configuração do sistema para que o operador seja atribuído por padrão se não existir";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Standard lookup. With "EN" the result is "There is already a hotkey with this key
        /// code.".
        /// </summary>
        public static string HotKeyError(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "There is already a hotkey with this key code.";
            mensajes[1] = "Ya hay una tecla aceleradora con este código de tecla.";
            mensajes[2] = "Já existe uma tecla de atalho com este código de tecla.";
            return mensajes[IdLanguages(lang)];
        }

        public static string General_ObjectRequired(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Is a required package sent, it can not be empty.";
            mensajes[1] = "Es un paquete requerido enviado, no puede estar vacío.";
            mensajes[2] = "É enviado um pacote necessário, não pode estar vazio.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// This text names customerId, latitude and longitude together. CL_LatitudeRequired and
        /// CL_LongitudeRequired give the single-field forms.
        /// </summary>
        public static string CL_RegisterAddressClient(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "An error ocurred while trying to create / update the customer address, the fields customerId, latitude and longitude are required.";
            mensajes[1] = "Ocurrió un error al tratar de crear / actualizar la dirección del cliente, los campos customerId, latitude y longitude son requeridos.";
            mensajes[2] = "Ocorreu um erro ao tentar criar / actualizar o endereço do cliente, os campos customerId, latitude e longitude são obrigatórios.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// CL_NoPrimaryCustomerAddress covers zero main addresses and CL_ManyMainCustomerAddress
        /// covers more than one. A caller that counts main addresses uses the first for 0 and the
        /// second for 2 or more.
        /// </summary>
        public static string CL_NoPrimaryCustomerAddress(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The customer has no main address to delivery.";
            mensajes[1] = "El cliente no posee dirección principal para entregas.";
            mensajes[2] = "O cliente não tem o endereço principal para ofertas.";
            return mensajes[IdLanguages(lang)];
        }

        public static string CL_ManyMainCustomerAddress(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The customer has more than one main address to delivery.";
            mensajes[1] = "El cliente posee más de una dirección principal para entregas.";
            mensajes[2] = "O cliente possui mais de um endereço principal para ofertas.";
            return mensajes[IdLanguages(lang)];
        }

        public static string CL_ClientRequired(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The customer is requerid for register the address.";
            mensajes[1] = "El cliente es requerido para registrar la dirección.";
            mensajes[2] = "O cliente é necessário para registrar o endereço.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Standard lookup. The text asks the user to register an address; no registration happens
        /// here.
        /// </summary>
        public static string CL_ObjectCustomerAddressList(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The customer has no previously registered addresses, please register to be able to use this service.";
            mensajes[1] = "El cliente no posee direcciones previamente registradas, por favor registre para poder usar este servicio.";
            mensajes[2] = "O cliente não tem endereços registrados anteriormente, por favor registre-se para poder utilizar este serviço.";
            return mensajes[IdLanguages(lang)];
        }

        public static string CL_AliasRequired(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The alias is required";
            mensajes[1] = "El alias es requerido.";
            mensajes[2] = "O apelido é necessário.";
            return mensajes[IdLanguages(lang)];
        }

        public static string CL_AddressRequired(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The address is required.";
            mensajes[1] = "La dirección es requerida.";
            mensajes[2] = "O endereço é necessário.";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// CL_LongitudeRequired and CL_LatitudeRequired follow the same pattern. Each names only
        /// its own field.
        /// </summary>
        public static string CL_LongitudeRequired(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The longitude is requerid.";
            mensajes[1] = "La longitud es requerida.";
            mensajes[2] = "A longitude é necessária.";
            return mensajes[IdLanguages(lang)];
        }

        public static string CL_LatitudeRequired(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The latitude is requerid.";
            mensajes[1] = "La latitude es requerida.";
            mensajes[2] = "A latitude é necessária";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Standard lookup. "login" is kept as a literal word in every slot.
        /// </summary>
        public static string TECLoginEmailRequired(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The email required for the login was not sent.";
            mensajes[1] = "No se ha enviado el correo requerido para el login.";
            mensajes[2] = "Não foi enviado o e-mail necessário para o login";
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>
        /// Returns exactly the same three texts as DB_PassRequired, so the returned string cannot
        /// tell the two cases apart.
        /// </summary>
        public static string TECLoginPasswordRequired(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "Required database password";
            mensajes[1] = "Contraseña de base de datos Requerida";
            mensajes[2] = "Senha de banco de dados necessária";
            return mensajes[IdLanguages(lang)];
        }

        public static string TECLoginClientNotActive(string lang = "ES")
        {
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = "The user is inactive, please request enabling from the manager.";
            mensajes[1] = "El usuario no se encuentra activo, por favor solicite habilitación al gerente.";
            mensajes[2] = "O usuário está inativo, solicite ativação ao gerente.";
            return mensajes[IdLanguages(lang)];
        }

        // Texts and codes that the DALs and BLLs ask of this class and that it did not hold.

        private static string Texts(string lang, string en, string es, string pt)
        {
            // The argument order en, es, pt must match the slot order IdLanguages assumes.
            // Swapping two arguments at a call site returns the wrong language without any error.
            string[] mensajes = new string[LanguagesCanti];
            mensajes[0] = en;
            mensajes[1] = es;
            mensajes[2] = pt;
            // The same index rule applies as in the array-based methods: IdLanguages yields 0 to
            // 2, so the read succeeds while LanguagesCanti is at least 3.
            return mensajes[IdLanguages(lang)];
        }

        /// <summary>Longest PIN a user may have (UserDAL checks passwords and PINs against it).</summary>
        public static int DefinedPinLength = 6;
        /// <summary>Error number given to an exception that no other branch handles.</summary>
        public static int OtherErrors = 1;
        /// <summary>
        /// This field and the nine after it each hold one fixed English string. They do not pass
        /// through IdLanguages, so a request's language code has no effect on them. Like the other
        /// public static fields, they can be reassigned, and a new value is seen by every caller.
        /// </summary>
        public static string CnxSqlServer = "Could not connect to the SQL Server database";
        public static string Database_without_connection = "Database without connection";
        /// <summary>
        /// CnxSqlServer, Database_without_connection and ERROR_CONNECTION_REFUSED are three
        /// distinct texts. Code that compares a message against one of them must use the same field
        /// that set it.
        /// </summary>
        public static string ERROR_CONNECTION_REFUSED = "Connection to the database refused";
        public static string ERR_MSG_OBJECT_NULL = "The object is null";
        public static string ExceptionNotControled = "Exception not controlled";
        /// <summary>
        /// Differs from QueryError and ErrorQuerySqlite further down, which hold Spanish texts. The
        /// three are not interchangeable in comparisons.
        /// </summary>
        public static string QUERY_ERROR = "Error executing the query";
        public static string CodFormat = "COMMAND";
        public static string FuncStart = "----- START -----";
        public static string FuncEnd = "----- END -----";
        public static string NotFound = "Not found";

        /// <summary>Title and text of the closing-day document CashBoxDAL prints, and its error number.</summary>
        public static class Process
        {
            /// <summary>
            /// Title is a fixed, unlocalized text. Because Process is a nested static class, code
            /// reaches it as Message.Process.Title.
            /// </summary>
            public static string Title = "CLOSING DAY";
            public static string Content = "";
            /// <summary>
            /// Shares the value 1 with OtherErrors, so a caller that sees only the number cannot
            /// tell these two cases apart.
            /// </summary>
            public static int Id = 1;
        }

        /// <summary>
        /// All three arguments are the same, so the language code never changes the result. The
        /// call still goes through Texts and IdLanguages.
        /// </summary>
        public static string OK(string lang = "ES")
        {
            return Texts(lang, "OK", "OK", "OK");
        }

        /// <summary>
        /// Goes through Texts, so the argument order en, es, pt decides which string each code
        /// receives. "PT" and unlisted codes both get the third argument.
        /// </summary>
        public static string CB_ConsolAlreadyGenerated(string lang = "ES")
        {
            return Texts(lang, "The consolidated cash box has already been generated", "El consolidado de caja ya fue generado", "O consolidado de caixa já foi gerado");
        }

        /// <summary>
        /// Puts sArgument directly in front of the localized text with no separator, so any space
        /// must be inside sArgument. Worked example: EmptyArgument("Name ", "EN") yields "Name is
        /// empty". A null sArgument adds nothing and leaves only the localized part.
        /// </summary>
        public static string EmptyArgument(string sArgument, string lang = "ES")
        {
            return sArgument + Texts(lang, "is empty", "esta vacio", "está vazio");
        }

        /// <summary>
        /// Standard Texts lookup. With no argument it returns "Sin contenido".
        /// </summary>
        public static string EmptyContent(string lang = "ES")
        {
            return Texts(lang, "No content", "Sin contenido", "Sem conteúdo");
        }

        /// <summary>
        /// Standard Texts lookup. With "EN" the result is "The document already exists".
        /// </summary>
        public static string ExistFact(string lang = "ES")
        {
            return Texts(lang, "The document already exists", "El documento ya existe", "O documento já existe");
        }

        /// <summary>
        /// A fixed sentence that carries no exception detail. GetError is the method that appends
        /// an exception's message.
        /// </summary>
        public static string GenericException(string lang = "ES")
        {
            return Texts(lang, "An unexpected error occurred", "Ocurrio un error inesperado", "Ocorreu um erro inesperado");
        }

        /// <summary>
        /// lang has no default here, so every caller must pass a code. The null-conditional
        /// ex?.Message gives null for a null ex, and concatenation treats that null as nothing.
        /// Worked examples: GetError("EN", null) returns "Error: ", and an exception whose Message
        /// is "Timeout" gives "Error: Timeout". Spanish and English share the same prefix;
        /// Portuguese uses "Erro: ".
        /// </summary>
        public static string GetError(string lang, Exception ex)
        {
            return Texts(lang, "Error: ", "Error: ", "Erro: ") + ex?.Message;
        }

        /// <summary>
        /// Standard Texts lookup. The language code is the only input.
        /// </summary>
        public static string OpenTurn(string lang = "ES")
        {
            return Texts(lang, "The turn is already open", "El turno ya esta abierto", "O turno já está aberto");
        }

        /// <summary>
        /// Standard Texts lookup. This text differs from the fixed English connection strings
        /// above, which ignore the language.
        /// </summary>
        public static string Serv_ErrorConnectionDB(string lang = "ES")
        {
            return Texts(lang, "Error connecting to the database", "Error al conectar con la base de datos", "Erro ao conectar ao banco de dados");
        }

        /// <summary>Fiscal-printer text number n (SalesDAL prefixes its advance error with it).</summary>
        public static string TFText(int n, string lang = "ES")
        {
            // The number is converted to text by string concatenation. Worked examples: TFText(3,
            // "EN") gives "Fiscal printer (3): " and TFText(3) gives "Impresora fiscal (3): ".
            // Every variant ends in a colon and a space, so further text can be appended directly.
            return Texts(lang, "Fiscal printer (" + n + "): ", "Impresora fiscal (" + n + "): ", "Impressora fiscal (" + n + "): ");
        }

        // Card-payment (Sitef) jobs: placeholders of the SitefQuery scripts, texts and error numbers of SitefDAL.
        public static string CODEsta = "@sCodEsta";
        /// <summary>
        /// Each value is the literal parameter name, @ sign included. DateI and FechaI are
        /// different strings, as are DateF and FechaF, so they are not interchangeable.
        /// </summary>
        public static string StationID = "@StationID";
        public static string ClientId = "@ClientId";
        public static string DateI = "@DateI";
        public static string DateF = "@DateF";
        public static string FechaI = "@FechaI";
        public static string FechaF = "@FechaF";
        public static string Sale = "@Sale";
        public static string Lot = "@Lot";
        public static string Oper = "@Oper";
        public static string Tickert = "@Ticket";
        public static string param1 = "@param1";
        public static string param2 = "@param2";
        /// <summary>
        /// From here on the texts are fixed Spanish strings outside the language lookup. Requests
        /// that ask for "EN" or "PT" still get these Spanish values.
        /// </summary>
        public static string InvalidData = "Datos invalidos";
        /// <summary>
        /// The card-payment error numbers 2 to 8 are all different from one another. Together with
        /// 500 for ErrorInternalServer, none of them equals the 1 used by OtherErrors and
        /// Process.Id.
        /// </summary>
        public static int CodCompanyInvalidData = 2;
        public static int IpInvalidData = 3;
        public static int TerminalInvalidData = 4;
        public static int ErrorInternalServer = 500;
        public static string ErrorQuerySqlite = "Error en la consulta de la base de datos local";
        public static int ErrorTruncateSqlite = 5;
        /// <summary>
        /// QueryError and ErrorQuerySqlite hold different Spanish texts. A caller comparing
        /// messages must use the same field that produced the message.
        /// </summary>
        public static string QueryError = "Error en la consulta";
        public static string ConfigurationSuccessful = "Configuracion guardada";
        public static string InternalProcessError = "Error en el proceso interno";
        public static int ErrorCodeSitef = 6;
        public static string SuccessfulTransaction = "Transaccion exitosa";
        public static string SitefNoConfig = "Sitef no esta configurado";
        /// <summary>
        /// SitefNoConfig is the text and SitefNotConfig is the number 7. The names differ by one
        /// letter, and only their types (string and int) keep a wrong pick from compiling silently.
        /// </summary>
        public static int SitefNotConfig = 7;
        public static int StationIDNoValid = 8;
        public static string ErrorGetLastCorrelative = "Error al obtener el ultimo correlativo";
        public static string ErrorBulkCopy = "Error al copiar las transacciones";
        public static string ErrorTransactSqlServer = "Error al actualizar las transacciones en el servidor";
        public static string SetConnection = "Conectando con la base de datos";
        public static string EndProcess = "Fin del proceso";
        public static string ErrorConfigSitef = "Error en la configuracion de Sitef";
        public static string Stat_DispatchError = "Error al despachar la solicitud";
        public static string NFoundLevelUser = "No se encontro el nivel del usuario";
        public static string InactiveSecurity = "La seguridad del usuario esta inactiva";
        /// <summary>Desktop spooler program that InvokeSpooler starts, relative to the service folder (THelper.DirectorioRaiz).</summary>
        public static string cRUTASP_SPLSIMPLITPOS_DESKTOP = System.IO.Path.DirectorySeparatorChar + System.IO.Path.Combine("SplSimplitPOS", "SplSimplitPOS.Desktop.exe");
        /// <summary>
        /// A fixed Spanish text outside the language lookup, like the Sitef texts above it.
        /// </summary>
        public static string INTGRT_SPOOLER = "Spooler ejecutado";
    }
}
