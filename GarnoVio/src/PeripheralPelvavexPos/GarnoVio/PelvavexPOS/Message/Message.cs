namespace PeripheralPelvavexPos.GarnoVio.PelvavexPOS.Message
{
    public class Message
    {
        /// <summary>
        /// Number of language slots each text array is built with. The indexes that GetPosLanguage
        /// returns (0, 1, 2) must stay below this value, or the lookups in the methods below throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static int LanguagesCanti = 3;

        /// <summary>
        /// Maps a language code to the slot each text array uses: "ES" is 0, "EN" is 1 and "PT" is
        /// 2. Every public method below relies on this order. Slot 0 holds the Spanish text, slot 1
        /// the English text and slot 2 the Portuguese text.
        /// </summary>
        private static int GetPosLanguage(string lang = "ES")
        {
            // A switch on a string compares with ordinal, case-sensitive equality. So "es" or "Es"
            // does not match "ES" and falls through to the default below. A null code matches no
            // case either, so it also falls through.
            switch (lang)
            {
                case "ES":
                    return 0;

                case "EN":
                    return 1;

                case "PT":
                    return 2;
            }
            // Any code not listed above gets Spanish, the same language as the default parameter
            // value. For example, "FR", "en" and null all give index 0.
            return 0;
        }

        /// <summary>
        /// ¡Operación realizada con éxito!
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Succes(string lang = "ES")
        {
            // The array is built again on each call and is not kept between calls. The texts are
            // fixed literals, so every call with the same code returns the same text.
            string[] succes = new string[LanguagesCanti];
            succes[0] = "¡Operación realizada con éxito!"; /*CastellanoLang*/
            succes[1] = "!Successful operation!";/*InglesLang*/
            // Of all the methods in this class, only this one assigns slot 2.
            succes[2] = "Operação realizada com sucesso";/*PortuguesLang*/
            // GetPosLanguage picks the slot. The methods below have no slot 2 text, so for "PT"
            // they return the Spanish text of slot 0.
            return succes[GetPosLanguage(lang)];
        }

        /// <summary>
        /// ¡Felicidades registro completado con éxito!
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string RegisterSucces(string lang = "ES")
        {
            string[] registerSucces = new string[LanguagesCanti];
            // This text tells the user the account is activated within 24 to 48 hours. If that
            // period is changed, change the Spanish and English strings together.
            registerSucces[0] = "¡Felicidades, su POS ha sido registrado con éxito en nuestra base de datos!! En 24 a 48 horas su CUENTA será activada. Si luego de este período no esta activa, comuníquese con nosotros. Gracias por su preferencia"; /*CastellanoLang*/
            registerSucces[1] = "Congratulations! Your POS has been successfully registered in our database! Your ACCOUNT will be activated within 24 to 48 hours. If it is not active after this period, contact us. Thanks for your preference";/*InglesLang*/
            return registerSucces[GetPosLanguage(lang)] ?? registerSucces[0];
        }

        /// <summary>
        /// ¡Felicidades registro de configuración completado con éxito!
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string ConfigSucces(string lang = "ES")
        {
            string[] configSucces = new string[LanguagesCanti];
            configSucces[0] = "¡Felicidades, la configuracion de su POS ha sido registrada con éxito!"; /*CastellanoLang*/
            configSucces[1] = "Congratulations, the configuration of your POS has been successfully registered!";/*InglesLang*/
            return configSucces[GetPosLanguage(lang)] ?? configSucces[0];
        }

        /// <summary>
        /// Actualizado con éxito!
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string UpdateSucces(string lang = "ES")
        {
            string[] updateSucces = new string[LanguagesCanti];
            updateSucces[0] = "¡Actualizado con éxito!"; /*CastellanoLang*/
            updateSucces[1] = "Successfully updated!";/*InglesLang*/
            return updateSucces[GetPosLanguage(lang)] ?? updateSucces[0];
        }

        /// <summary>
        /// Info no encontrada, debe estar registrada en su cuenta Total for Windows.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string NotFoundInfo(string lang = "ES")
        {
            string[] notFoundInfo = new string[LanguagesCanti];
            notFoundInfo[0] = "Info no encontrada, debe estar registrada en su cuenta Total for Windows."; /*CastellanoLang*/
            notFoundInfo[1] = "Info not found, must be registered in your account Total for Windows.";/*InglesLang*/
            return notFoundInfo[GetPosLanguage(lang)] ?? notFoundInfo[0];
        }

        /// <summary>
        /// Hay un error, intente de nuevo por favor, o pongase en contacto con la empresa.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string ErrorMessage(string lang = "ES")
        {
            string[] errorMessage = new string[LanguagesCanti];
            errorMessage[0] = "Hay un error, intente de nuevo por favor, o pongase en contacto con la empresa."; /*CastellanoLang*/
            errorMessage[1] = "There is an error, please try again, or contact the company.";/*InglesLang*/
            return errorMessage[GetPosLanguage(lang)] ?? errorMessage[0];
        }

        /// <summary>
        /// Info no encontrada, debe estar registrada en su POS Represent y con el código que fue asignado.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string NotFoundInfoTry(string lang = "ES")
        {
            string[] notFoundInfoTry = new string[LanguagesCanti];
            notFoundInfoTry[0] = "Info no encontrada, debe estar registrada en su POS Represent y con el código que fue asignado."; /*CastellanoLang*/
            notFoundInfoTry[1] = "Info not found, must be registered in your Represent POS and with the code that was assigned to you.";/*InglesLang*/
            return notFoundInfoTry[GetPosLanguage(lang)] ?? notFoundInfoTry[0];
        }

        /// <summary>
        /// Error en el llamado, por favor intente de nuevo.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string ErrorInRequest(string lang = "ES")
        {
            string[] errorInRequest = new string[LanguagesCanti];
            errorInRequest[0] = "Error en el llamado, por favor intente de nuevo."; /*CastellanoLang*/
            errorInRequest[1] = "Call error, please try again.";/*InglesLang*/
            return errorInRequest[GetPosLanguage(lang)] ?? errorInRequest[0];
        }

        /// <summary>
        /// Error al actualizar la información, por favor intente de nuevo.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string ErrorInUpdate(string lang = "ES")
        {
            string[] errorInUpdate = new string[LanguagesCanti];
            errorInUpdate[0] = "Error al actualizar la información, por favor intente de nuevo."; /*CastellanoLang*/
            errorInUpdate[1] = "Error updating information, please try again.";/*InglesLang*/
            return errorInUpdate[GetPosLanguage(lang)] ?? errorInUpdate[0];
        }

        /// <summary>
        /// Error al registrar la información, por favor intente de nuevo.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string ErrorInCreate(string lang = "ES")
        {
            string[] errorInCreate = new string[LanguagesCanti];
            errorInCreate[0] = "Error al registrar la información, por favor intente de nuevo."; /*CastellanoLang*/
            errorInCreate[1] = "Error registering information, please try again.";/*InglesLang*/
            return errorInCreate[GetPosLanguage(lang)] ?? errorInCreate[0];
        }

        /// <summary>
        /// Acceso denegado, verifique.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string AccesDenied(string lang = "ES")
        {
            string[] accesDenied = new string[LanguagesCanti];
            accesDenied[0] = "Acceso denegado, verifique."; /*CastellanoLang*/
            accesDenied[1] = "Access denied";/*InglesLang*/
            return accesDenied[GetPosLanguage(lang)] ?? accesDenied[0];
        }

        /// <summary>
        /// Al menos debe registrar la categoría fiscal.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string ConfigDetailEmpty(string lang = "ES")
        {
            string[] configDetailEmpty = new string[LanguagesCanti];
            configDetailEmpty[0] = "Al menos debe registrar la categoría fiscal."; /*CastellanoLang*/
            configDetailEmpty[1] = "Please enter at least one tax rate";/*InglesLang*/
            return configDetailEmpty[GetPosLanguage(lang)] ?? configDetailEmpty[0];
        }

        /// <summary>
        /// El formato debe ser año-mes-dia. Ej: 2018-12-31.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string InvalidFormatDate(string lang = "ES")
        {
            string[] invalidFormatDate = new string[LanguagesCanti];
            invalidFormatDate[0] = "El formato debe ser año-mes-dia. Ej: 2018-12-31."; /*CastellanoLang*/
            invalidFormatDate[1] = "The format must be year-month-day. Eg: 2018-12-31.";/*InglesLang*/
            return invalidFormatDate[GetPosLanguage(lang)] ?? invalidFormatDate[0];
        }

        /// <summary>
        /// Llene al menos la mitad de los campos obligatorios.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string EmptyFields(string lang = "ES")
        {
            string[] emptyFields = new string[LanguagesCanti];
            emptyFields[0] = "Llene al menos la mitad de los campos obligatorios."; /*CastellanoLang*/
            emptyFields[1] = "Fill in at least half of the mandatory fields.";/*InglesLang*/
            return emptyFields[GetPosLanguage(lang)] ?? emptyFields[0];
        }

        /// <summary>
        /// Caja no encontrada
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string CB_NotFoundInCashBox(string lang = "ES")
        {
            string[] cB_NotFoundInCashBox = new string[LanguagesCanti];
            cB_NotFoundInCashBox[0] = "Caja no encontrada."; /*CastellanoLang*/
            cB_NotFoundInCashBox[1] = "Cashbox not found.";/*InglesLang*/
            return cB_NotFoundInCashBox[GetPosLanguage(lang)] ?? cB_NotFoundInCashBox[0];
        }

        /// <summary>
        /// Denominación no encontrada
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string CB_NotFoundInDenom(string lang = "ES")
        {
            string[] cB_NotFoundInDenom = new string[LanguagesCanti];
            cB_NotFoundInDenom[0] = "Denominación no encontrada."; /*CastellanoLang*/
            cB_NotFoundInDenom[1] = "Denomination not found.";/*InglesLang*/
            return cB_NotFoundInDenom[GetPosLanguage(lang)] ?? cB_NotFoundInDenom[0];
        }

        /// <summary>
        /// Efectivo
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string CB_Cash(string lang = "ES")
        {
            string[] cB_Cash = new string[LanguagesCanti];
            cB_Cash[0] = "Efectivo"; /*CastellanoLang*/
            cB_Cash[1] = "Cash";/*InglesLang*/
            return cB_Cash[GetPosLanguage(lang)] ?? cB_Cash[0];
        }

        /// <summary>
        /// Base
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string CB_CashBase(string lang = "ES")
        {
            string[] cB_CashBase = new string[LanguagesCanti];
            cB_CashBase[0] = "Base"; /*CastellanoLang*/
            cB_CashBase[1] = "Base";/*InglesLang*/
            return cB_CashBase[GetPosLanguage(lang)] ?? cB_CashBase[0];
        }

        /// <summary>
        /// Cierre de caja
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string CB_CashClousure_tittle(string lang = "ES")
        {
            string[] cB_CashClousure_tittle = new string[LanguagesCanti];
            cB_CashClousure_tittle[0] = "Cierre de caja"; /*CastellanoLang*/
            cB_CashClousure_tittle[1] = "End of cash";/*InglesLang*/
            return cB_CashClousure_tittle[GetPosLanguage(lang)] ?? cB_CashClousure_tittle[0];
        }

        /// <summary>
        /// Cliente no encontrado.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string CL_NotFoundClient(string lang = "ES")
        {
            string[] cL_NotFoundClient = new string[LanguagesCanti];
            cL_NotFoundClient[0] = "Cliente no encontrado."; /*CastellanoLang*/
            cL_NotFoundClient[1] = "Client not found.";/*InglesLang*/
            return cL_NotFoundClient[GetPosLanguage(lang)] ?? cL_NotFoundClient[0];
        }

        /// <summary>
        /// Los datos son obligatorios, por favor ingréselos para continuar.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string CL_RegisterClient(string lang = "ES")
        {
            string[] cL_RegisterClient = new string[LanguagesCanti];
            cL_RegisterClient[0] = "Los datos son obligatorios, por favor ingréselos para continuar."; /*CastellanoLang*/
            cL_RegisterClient[1] = "The data is mandatory, please enter it to continue.";/*InglesLang*/
            return cL_RegisterClient[GetPosLanguage(lang)] ?? cL_RegisterClient[0];
        }

        /// <summary>
        /// Empresa no encontrada.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string COMP_NotFoundCompany(string lang = "ES")
        {
            string[] cOMP_NotFoundCompany = new string[LanguagesCanti];
            cOMP_NotFoundCompany[0] = "Empresa no encontrada."; /*CastellanoLang*/
            cOMP_NotFoundCompany[1] = "Company not found.";/*InglesLang*/
            return cOMP_NotFoundCompany[GetPosLanguage(lang)] ?? cOMP_NotFoundCompany[0];
        }

        /// <summary>
        /// Ocurrio un error al verificar las empresas.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string COMP_ErrorGetCompany(string lang = "ES")
        {
            string[] cOMP_ErrorGetCompany = new string[LanguagesCanti];
            cOMP_ErrorGetCompany[0] = "Ocurrio un error al verificar las empresas."; /*CastellanoLang*/
            cOMP_ErrorGetCompany[1] = "An error occurred while verifying companies.";/*InglesLang*/
            return cOMP_ErrorGetCompany[GetPosLanguage(lang)] ?? cOMP_ErrorGetCompany[0];
        }

        /// <summary>
        /// El Server es requerido.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string DB_ServerRequired(string lang = "ES")
        {
            string[] dB_ServerRequired = new string[LanguagesCanti];
            dB_ServerRequired[0] = "El Server es requerido."; /*CastellanoLang*/
            dB_ServerRequired[1] = "The server is required.";/*InglesLang*/
            return dB_ServerRequired[GetPosLanguage(lang)] ?? dB_ServerRequired[0];
        }

        /// <summary>
        /// El Usuario es requerido.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string DB_UserRequired(string lang = "ES")
        {
            string[] dB_UserRequired = new string[LanguagesCanti];
            dB_UserRequired[0] = "El Usuario es requerido."; /*CastellanoLang*/
            dB_UserRequired[1] = "The user is required.";/*InglesLang*/
            return dB_UserRequired[GetPosLanguage(lang)] ?? dB_UserRequired[0];
        }

        /// <summary>
        /// La Clave es requerida.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string DB_PassRequired(string lang = "ES")
        {
            string[] dB_PassRequired = new string[LanguagesCanti];
            dB_PassRequired[0] = "La Clave es requerida."; /*CastellanoLang*/
            dB_PassRequired[1] = "The password is required.";/*InglesLang*/
            return dB_PassRequired[GetPosLanguage(lang)] ?? dB_PassRequired[0];
        }

        /// <summary>
        /// Lo sentimos, no fue posible almacenar la base de datos. Intente con otro nombre.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string DB_SorryImposibleSave(string lang = "ES")
        {
            string[] dB_SorryImposibleSave = new string[LanguagesCanti];
            dB_SorryImposibleSave[0] = "Lo sentimos, no fue posible almacenar la base de datos. Intente con otro nombre."; /*CastellanoLang*/
            dB_SorryImposibleSave[1] = "We're sorry, it was not possible to store the database. Try another name.";/*InglesLang*/
            return dB_SorryImposibleSave[GetPosLanguage(lang)] ?? dB_SorryImposibleSave[0];
        }

        /// <summary>
        /// ¡Operación realizada con éxito!. La Base de datos fue almacenada con éxito. Para su gestión use el Microsoft SQLMenegment Studio y asocie al POS utilizando el enlace sqlite:DataSource=ubicación.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string DB_SuccesSave(string lang = "ES")
        {
            string[] dB_SuccesSave = new string[LanguagesCanti];
            dB_SuccesSave[0] = "¡Operación realizada con éxito!. La Base de datos fue almacenada con éxito. Para su gestión use el Microsoft SQL Menegment Studio y asocie al POS utilizando el enlace sqlite:DataSource=ubicación."; /*CastellanoLang*/
            // The English text says "sqlite:DataSource=location" where the Spanish text says
            // "sqlite:DataSource=ubicación". Both stand for the same connection hint.
            dB_SuccesSave[1] = "Successful operation !. The database was stored successfully. For your Managemenr use the Microsoft SQL Menegment Studio  and associate to POS using the sqlite:DataSource=location";/*InglesLang*/
            return dB_SuccesSave[GetPosLanguage(lang)] ?? dB_SuccesSave[0];
        }

        /// <summary>
        /// Ocurrio un error al obtener los datos de configuración, por favor intente mas tarde o ponganse en contacto con la empresa.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string DB_ErrorGetDataConfig(string lang = "ES")
        {
            string[] dB_ErrorGetDataConfig = new string[LanguagesCanti];
            dB_ErrorGetDataConfig[0] = "Ocurrio un error al obtener los datos de configuración, por favor intente mas tarde o ponganse en contacto con la empresa."; /*CastellanoLang*/
            dB_ErrorGetDataConfig[1] = "An error occurred while retrieving configuration data, please try later or contact the company.";/*InglesLang*/
            return dB_ErrorGetDataConfig[GetPosLanguage(lang)] ?? dB_ErrorGetDataConfig[0];
        }

        /// <summary>
        /// Se cargó con éxito todos los productos e imágenes a la base de datos. Para cualquier otra gestión use el Microsoft SQLMenegment Material o otro administrador según la base de datos.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Ima_SuccesLoad(string lang = "ES")
        {
            string[] ima_SuccesLoad = new string[LanguagesCanti];
            ima_SuccesLoad[0] = "Se cargó con éxito todos los productos e imágenes a la base de datos. Para cualquier otra gestión use el Microsoft SQL Menegment Material o otro administrador según la base de datos."; /*CastellanoLang*/
            ima_SuccesLoad[1] = "Successfully uploaded all products and images to the database. For any other management use the Microsoft SQLMenegment Material or another administrator according to the database.";/*InglesLang*/
            return ima_SuccesLoad[GetPosLanguage(lang)] ?? ima_SuccesLoad[0];
        }

        /// <summary>
        /// Se eliminaron con éxito todos los productos de la base de datos. Para cualquier otra gestión use el Microsoft SQLMenegment Material o otro administrador según la base de datos.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Ima_SuccesDelete(string lang = "ES")
        {
            string[] ima_SuccesDelete = new string[LanguagesCanti];
            ima_SuccesDelete[0] = "Se eliminaron con éxito todos los productos de la base de datos. Para cualquier otra gestión use el Microsoft SQL Menegment Material o otro administrador según la base de datos."; /*CastellanoLang*/
            ima_SuccesDelete[1] = "Successfully removed all products from the database. For any other management use the Microsoft SQLMenegment Material or another administrator according to the database.";/*InglesLang*/
            return ima_SuccesDelete[GetPosLanguage(lang)] ?? ima_SuccesDelete[0];
        }

        /// <summary>
        /// Se obtuvó una respuesta mal formateada al solicitar el api. Verifique si existen la quieres/parámetros correctos en el path del api Total for Windows.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Ima_ErrorBadFormat(string lang = "ES")
        {
            string[] ima_ErrorBadFormat = new string[LanguagesCanti];
            ima_ErrorBadFormat[0] = "Se obtuvó una respuesta mal formateada al solicitar el api. Verifique si existen la quieres/parámetros correctos en el path del api Total for Windows."; /*CastellanoLang*/
            ima_ErrorBadFormat[1] = "A poorly formatted response was obtained when requesting the api. Verify if there are the correct password / parameters in the Total for api path";/*InglesLang*/
            return ima_ErrorBadFormat[GetPosLanguage(lang)] ?? ima_ErrorBadFormat[0];
        }

        /// <summary>
        /// Operación exitosa, la cantidad de productos actualizados es ._
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Ima_qtySuccesUpload(string lang = "ES")
        {
            string[] ima_qtySuccesUpload = new string[LanguagesCanti];
            // Both texts end with " ." after "es" and "is". The returned string holds no number of
            // its own.
            ima_qtySuccesUpload[0] = "Operación exitosa, la cantidad de productos actualizados es ."; /*CastellanoLang*/
            ima_qtySuccesUpload[1] = "Successful operation, the number of updated products is .";/*InglesLang*/
            return ima_qtySuccesUpload[GetPosLanguage(lang)] ?? ima_qtySuccesUpload[0];
        }

        /// <summary>
        /// Producto no encontrado
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Ite_ItemNotFound(string lang = "ES")
        {
            string[] ite_ItemNotFound = new string[LanguagesCanti];
            ite_ItemNotFound[0] = "Producto no encontrado"; /*CastellanoLang*/
            ite_ItemNotFound[1] = "Product not found";/*InglesLang*/
            return ite_ItemNotFound[GetPosLanguage(lang)] ?? ite_ItemNotFound[0];
        }

        /// <summary>
        /// Código incorrecto, verifique
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Ite_IncorrectCode(string lang = "ES")
        {
            string[] ite_IncorrectCode = new string[LanguagesCanti];
            ite_IncorrectCode[0] = "Código incorrecto, verifique"; /*CastellanoLang*/
            ite_IncorrectCode[1] = "Incorrect code, verify";/*InglesLang*/
            return ite_IncorrectCode[GetPosLanguage(lang)] ?? ite_IncorrectCode[0];
        }

        /// <summary>
        /// Producto no encontrado en esta categoría
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Ite_NotFoundInCategory(string lang = "ES")
        {
            string[] ite_NotFoundInCategory = new string[LanguagesCanti];
            ite_NotFoundInCategory[0] = "Producto no encontrado en esta categoría"; /*CastellanoLang*/
            ite_NotFoundInCategory[1] = "Product not found in this category";/*InglesLang*/
            return ite_NotFoundInCategory[GetPosLanguage(lang)] ?? ite_NotFoundInCategory[0];
        }

        /// <summary>
        /// Operador no encontrado, verifique.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string OP_NotFoundOper(string lang = "ES")
        {
            string[] oP_NotFoundOper = new string[LanguagesCanti];
            oP_NotFoundOper[0] = "Operador no encontrado, verifique."; /*CastellanoLang*/
            oP_NotFoundOper[1] = "Operator not found, verify.";/*InglesLang*/
            return oP_NotFoundOper[GetPosLanguage(lang)] ?? oP_NotFoundOper[0];
        }

        /// <summary>
        /// Usuario no encontrado.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string PER_NotFoundUser(string lang = "ES")
        {
            string[] pER_NotFoundUser = new string[LanguagesCanti];
            pER_NotFoundUser[0] = "Usuario no encontrado."; /*CastellanoLang*/
            pER_NotFoundUser[1] = "User not found.";/*InglesLang*/
            return pER_NotFoundUser[GetPosLanguage(lang)] ?? pER_NotFoundUser[0];
        }

        /// <summary>
        /// La Clave especificada no coincide con el usuario, verifique.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Log_IncorrectPass(string lang = "ES")
        {
            string[] log_IncorrectPass = new string[LanguagesCanti];
            log_IncorrectPass[0] = "La Clave especificada no coincide con el usuario, verifique."; /*CastellanoLang*/
            log_IncorrectPass[1] = "The password specified does not match the user, verify.";/*InglesLang*/
            return log_IncorrectPass[GetPosLanguage(lang)] ?? log_IncorrectPass[0];
        }

        /// <summary>
        /// ¡Operación realizada con éxito!. El Pdf fue guardado con éxito.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string SAL_SuccesDoc(string lang = "ES")
        {
            string[] sAL_SuccesDoc = new string[LanguagesCanti];
            sAL_SuccesDoc[0] = "¡Operación realizada con éxito!. El Pdf fue guardado con éxito."; /*CastellanoLang*/
            sAL_SuccesDoc[1] = "Successful operation!. The Pdf was saved successfully.";/*InglesLang*/
            return sAL_SuccesDoc[GetPosLanguage(lang)] ?? sAL_SuccesDoc[0];
        }

        /// <summary>
        /// ¡Operación realizada con éxito!. La factura fue registrada con éxito.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string SAL_SuccesFact(string lang = "ES")
        {
            string[] sAL_SuccesFact = new string[LanguagesCanti];
            sAL_SuccesFact[0] = "¡Operación realizada con éxito!. La factura fue registrada con éxito."; /*CastellanoLang*/
            sAL_SuccesFact[1] = "Successful operation!. The invoice was successfully registered.";/*InglesLang*/
            return sAL_SuccesFact[GetPosLanguage(lang)] ?? sAL_SuccesFact[0];
        }

        /// <summary>
        /// ¡Operación realizada con éxito!. La devolución fue registrada con éxito.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string SAL_SuccesDevol(string lang = "ES")
        {
            string[] sAL_SuccesDevol = new string[LanguagesCanti];
            sAL_SuccesDevol[0] = "¡Operación realizada con éxito!. La devolución fue registrada con éxito."; /*CastellanoLang*/
            // The English text adds a note that the refund adds inventory in the warehouse. The
            // Spanish text has no such note.
            sAL_SuccesDevol[1] = "Successful operation!. The refund was successfully registered.Note that this operation adds inventory in the warehouse";/*InglesLang*/
            return sAL_SuccesDevol[GetPosLanguage(lang)] ?? sAL_SuccesDevol[0];
        }

        /// <summary>
        /// ¡Operación realizada con éxito!. La anulación fue registrada con éxito.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string SAL_SuccesCreditNoteAnul(string lang = "ES")
        {
            string[] sAL_SuccesCreditNoteAnul = new string[LanguagesCanti];
            sAL_SuccesCreditNoteAnul[0] = "¡Operación realizada con éxito!. La anulación fue registrada con éxito."; /*CastellanoLang*/
            // The English text adds a note about inventory, outstanding invoices and credit days
            // that the Spanish text does not carry.
            sAL_SuccesCreditNoteAnul[1] = "Successful operation!. The cancellation was successfully registered. Note that this operation adds inventory in the warehouse and affects outstanding invoices but preserves credit days. Use outstanding invoices to clear outstanding invoices.";/*InglesLang*/
            return sAL_SuccesCreditNoteAnul[GetPosLanguage(lang)] ?? sAL_SuccesCreditNoteAnul[0];
        }

        /// <summary>
        /// ¡Operación realizada con éxito!. El Albarán de entrega fue registrada con éxito.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string SAL_SuccesDeliveryNote(string lang = "ES")
        {
            string[] sAL_SuccesDeliveryNote = new string[LanguagesCanti];
            sAL_SuccesDeliveryNote[0] = "¡Operación realizada con éxito!. El Albarán de entrega fue registrada con éxito."; /*CastellanoLang*/
            sAL_SuccesDeliveryNote[1] = "Successful operation!. The Delivery note was successfully registered.";/*InglesLang*/
            return sAL_SuccesDeliveryNote[GetPosLanguage(lang)] ?? sAL_SuccesDeliveryNote[0];
        }

        /// <summary>
        /// ¡Operación realizada con éxito!. El Albarán de entrega fue anulada con éxito.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string SAL_SuccesDeliveryNoteAnul(string lang = "ES")
        {
            string[] sAL_SuccesDeliveryNoteAnul = new string[LanguagesCanti];
            sAL_SuccesDeliveryNoteAnul[0] = "¡Operación realizada con éxito!. El Albarán de entrega fue anulada con éxito."; /*CastellanoLang*/
            // The English text adds a note that the cancellation adds inventory in the warehouse.
            // The Spanish text has no such note.
            sAL_SuccesDeliveryNoteAnul[1] = "Successful operation!. The Delivery note was successfully canceled. Note, that this operation adds inventory in the warehouse";/*InglesLang*/
            return sAL_SuccesDeliveryNoteAnul[GetPosLanguage(lang)] ?? sAL_SuccesDeliveryNoteAnul[0];
        }

        /// <summary>
        /// ¡Operación realizada con éxito!. El pedido fue registrado con éxito.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string SAL_SuccesOrder(string lang = "ES")
        {
            string[] sAL_SuccesOrder = new string[LanguagesCanti];
            sAL_SuccesOrder[0] = "¡Operación realizada con éxito!. El pedido fue registrado con éxito."; /*CastellanoLang*/
            sAL_SuccesOrder[1] = "Successful operation! The order was successfully registered.";/*InglesLang*/
            return sAL_SuccesOrder[GetPosLanguage(lang)] ?? sAL_SuccesOrder[0];
        }

        /// <summary>
        /// ¡Operación realizada con éxito!. El presupuesto fue registrado con éxito.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string SAL_SuccesBudget(string lang = "ES")
        {
            string[] sAL_SuccesBudget = new string[LanguagesCanti];
            sAL_SuccesBudget[0] = "¡Operación realizada con éxito!. El presupuesto fue registrado con éxito."; /*CastellanoLang*/
            sAL_SuccesBudget[1] = "Successful operation!. The budget was successfully registered.";/*InglesLang*/
            return sAL_SuccesBudget[GetPosLanguage(lang)] ?? sAL_SuccesBudget[0];
        }

        /// <summary>
        /// Actualmente no existen documentos por imprimir.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string SAL_SuccesWaitDoc(string lang = "ES")
        {
            string[] sAL_SuccesWaitDoc = new string[LanguagesCanti];
            sAL_SuccesWaitDoc[0] = "Actualmente no existen documentos por imprimir."; /*CastellanoLang*/
            sAL_SuccesWaitDoc[1] = "Currently there are no documents to print.";/*InglesLang*/
            return sAL_SuccesWaitDoc[GetPosLanguage(lang)] ?? sAL_SuccesWaitDoc[0];
        }

        /// <summary>
        /// No ha sido posible calcular los impuestos o registrar la venta, verifique.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string SAL_FailDoc(string lang = "ES")
        {
            string[] sAL_FailDoc = new string[LanguagesCanti];
            sAL_FailDoc[0] = "No ha sido posible calcular los impuestos o registrar la venta, verifique."; /*CastellanoLang*/
            sAL_FailDoc[1] = "It has not been possible to calculate the taxes or register the sale, verify.";/*InglesLang*/
            return sAL_FailDoc[GetPosLanguage(lang)] ?? sAL_FailDoc[0];
        }

        /// <summary>
        /// Al menos debe registrar un detalle a la venta.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string SAL_DetailEmpty(string lang = "ES")
        {
            string[] sAL_DetailEmpty = new string[LanguagesCanti];
            sAL_DetailEmpty[0] = "Al menos debe registrar un detalle a la venta."; /*CastellanoLang*/
            sAL_DetailEmpty[1] = "At least one sale detail must be registered.";/*InglesLang*/
            return sAL_DetailEmpty[GetPosLanguage(lang)] ?? sAL_DetailEmpty[0];
        }

        /// <summary>
        /// Error interno, contacte con el administrador.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string SAL_ErrorInternal(string lang = "ES")
        {
            string[] sAL_ErrorInternal = new string[LanguagesCanti];
            sAL_ErrorInternal[0] = "Error interno, contacte con el administrador."; /*CastellanoLang*/
            sAL_ErrorInternal[1] = "Internal error, contact the administrator.";/*InglesLang*/
            return sAL_ErrorInternal[GetPosLanguage(lang)] ?? sAL_ErrorInternal[0];
        }

        /// <summary>
        /// Ocurrio un error al imprimir, verifique su configuración de impresoras.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Prn_ErrorInPrintPdf(string lang = "ES")
        {
            string[] prn_ErrorInPrintPdf = new string[LanguagesCanti];
            prn_ErrorInPrintPdf[0] = "Ocurrio un error al imprimir, verifique su configuración de impresoras."; /*CastellanoLang*/
            prn_ErrorInPrintPdf[1] = "An error occurred while printing, check your printer settings.";/*InglesLang*/
            return prn_ErrorInPrintPdf[GetPosLanguage(lang)] ?? prn_ErrorInPrintPdf[0];
        }

        /// <summary>
        /// Ocurrio un error al guardar el Pdf, verifique que la ruta para los Pdf es correcta.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Prn_ErrorInSavePdf(string lang = "ES")
        {
            string[] prn_ErrorInSavePdf = new string[LanguagesCanti];
            prn_ErrorInSavePdf[0] = "Ocurrio un error al guardar el Pdf, verifique que la ruta para los Pdf es correcta."; /*CastellanoLang*/
            prn_ErrorInSavePdf[1] = "An error occurred while saving the Pdf, make sure that the path for Pdf is correct.";/*InglesLang*/
            return prn_ErrorInSavePdf[GetPosLanguage(lang)] ?? prn_ErrorInSavePdf[0];
        }

        /// <summary>
        /// Procesando documento.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string LD_ProccesDocument(string lang = "ES")
        {
            string[] lD_ProccesDocment = new string[LanguagesCanti];
            lD_ProccesDocment[0] = "Procesando documento."; /*CastellanoLang*/
            // The English text ends with a trailing space and the Spanish text does not.
            lD_ProccesDocment[1] = "Processing document. ";/*InglesLang*/
            return lD_ProccesDocment[GetPosLanguage(lang)] ?? lD_ProccesDocment[0];
        }

        /// <summary>
        /// Ha sido añadido a sus favoritos.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Fav_Added(string lang = "ES")
        {
            string[] fav_Added = new string[LanguagesCanti];
            fav_Added[0] = "Ha sido añadido a sus favoritos."; /*CastellanoLang*/
            fav_Added[1] = "It has been added to your favorites.";/*InglesLang*/
            return fav_Added[GetPosLanguage(lang)] ?? fav_Added[0];
        }

        /// <summary>
        /// Ha sido removido de sus favoritos.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Fav_Removed(string lang = "ES")
        {
            string[] fav_Removed = new string[LanguagesCanti];
            fav_Removed[0] = "Ha sido removido de sus favoritos."; /*CastellanoLang*/
            fav_Removed[1] = "It has been removed from your favorites.";/*InglesLang*/
            return fav_Removed[GetPosLanguage(lang)] ?? fav_Removed[0];
        }

        /// <summary>
        /// El producto
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Fav_TheItem(string lang = "ES")
        {
            string[] fav_TheItem = new string[LanguagesCanti];
            // Ends with a space, because callers are expected to append a product name directly
            // after this text.
            fav_TheItem[0] = "El producto "; /*CastellanoLang*/
            fav_TheItem[1] = "The product ";/*InglesLang*/
            return fav_TheItem[GetPosLanguage(lang)] ?? fav_TheItem[0];
        }

        /// <summary>
        /// ha sido agregado a ...
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Fav_hasbeen(string lang = "ES")
        {
            string[] fav_hasbeen = new string[LanguagesCanti];
            // Has a space at each end so it can sit between a product name and the text from
            // Fav_favorite. For example, "El producto " + name + " ha sido agregado a " +
            // "Favoritos.".
            fav_hasbeen[0] = " ha sido agregado a "; /*CastellanoLang*/
            fav_hasbeen[1] = "hasbeen";/*InglesLang*/
            return fav_hasbeen[GetPosLanguage(lang)] ?? fav_hasbeen[0];
        }

        /// <summary>
        /// Favoritos.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Fav_favorite(string lang = "ES")
        {
            string[] fav_favorite = new string[LanguagesCanti];
            // Ends with a period because it is the last piece of the favourites sentence built
            // from Fav_TheItem and Fav_hasbeen.
            fav_favorite[0] = "Favoritos."; /*CastellanoLang*/
            fav_favorite[1] = "Favorites.";/*InglesLang*/
            return fav_favorite[GetPosLanguage(lang)] ?? fav_favorite[0];
        }

        /// <summary>
        /// Ocurrio un error al agregar producto a sus favoritos.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Fav_ErrorAddFavorite(string lang = "ES")
        {
            string[] fav_ErrorAddFavorite = new string[LanguagesCanti];
            fav_ErrorAddFavorite[0] = "Ocurrio un error al agregar producto a sus favoritos."; /*CastellanoLang*/
            fav_ErrorAddFavorite[1] = "An error occurred while adding product to your favorites.";/*InglesLang*/
            return fav_ErrorAddFavorite[GetPosLanguage(lang)] ?? fav_ErrorAddFavorite[0];
        }

        /// <summary>
        /// Ocurrio un error al obtener sus configuraciones de la oficina, por favor intente mas tarde o pongase en contacto con la empresa.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Boffice_ErrorGetBoffice(string lang = "ES")
        {
            string[] boffice_ErrorGetBoffice = new string[LanguagesCanti];
            boffice_ErrorGetBoffice[0] = "Ocurrio un error al obtener sus configuraciones de la oficina, por favor intente mas tarde o pongase en contacto con la empresa."; /*CastellanoLang*/
            boffice_ErrorGetBoffice[1] = "An error occurred while getting your office settings, please try later or contact the company.";/*InglesLang*/
            return boffice_ErrorGetBoffice[GetPosLanguage(lang)] ?? boffice_ErrorGetBoffice[0];
        }

        /// <summary>
        /// Los permisos para el rol a sido actualizado con éxito.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Permisson_SuccesUpdate(string lang = "ES")
        {
            string[] permisson_SuccesUpdate = new string[LanguagesCanti];
            permisson_SuccesUpdate[0] = "Los permisos para el rol a sido actualizado con éxito."; /*CastellanoLang*/
            permisson_SuccesUpdate[1] = "The permissions for the role have been successfully updated.";/*InglesLang*/
            return permisson_SuccesUpdate[GetPosLanguage(lang)] ?? permisson_SuccesUpdate[0];
        }

        /// <summary>
        /// Ocurrio un error al aplicar los permisos por default, los permisos anteriores se mantendrán.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Permisson_ErrorInDefault(string lang = "ES")
        {
            string[] permisson_ErrorInDefault = new string[LanguagesCanti];
            permisson_ErrorInDefault[0] = "Ocurrio un error al aplicar los permisos por default, los permisos anteriores se mantendrán."; /*CastellanoLang*/
            permisson_ErrorInDefault[1] = "An error occurred when applying the default permissions, the previous permissions will be retained.";/*InglesLang*/
            return permisson_ErrorInDefault[GetPosLanguage(lang)] ?? permisson_ErrorInDefault[0];
        }

        /// <summary>
        /// Ocurrio un error al intentar obtener la informacion.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string DB_ErrorInAsm(string lang = "ES")
        {
            string[] dB_ErrorInAsm = new string[LanguagesCanti];
            // This is the longest text in the class. It covers two setups, Total for Windows and
            // SistPOS, in one message. Keep both language versions aligned when editing either
            // one.
            dB_ErrorInAsm[0] = "Ocurrio un error al intentar obtener la informacion. Si usted está utilizando Total for Windows es porque los datos de consulta no ha sido exportados a su servidor, dígale al POS que reste en el catalogo la cantidad a detraer en lugar de registrarlo con el componente. Si usted es SistPOS es porque los datos de configuración no fueron exportados a la base de datos."; /*CastellanoLang*/
            dB_ErrorInAsm[1] = "An error occurred while trying to get the information. If you are using a Total for Windows application is because the data query has not been exported to your Total Online server, tell the POS to deduct the amount to be extracted from the catalog instead of record it with the component. If you are SistPOS it's because the synchronization process settings weren't exported to the database.";/*InglesLang*/
            return dB_ErrorInAsm[GetPosLanguage(lang)] ?? dB_ErrorInAsm[0];
        }

        /// <summary>
        ///  Anulación
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string MenuVpos_Anulacion(string lang = "ES")
        {
            string[] menuVpos_Anulacion = new string[LanguagesCanti];
            // The Spanish text starts with a space and the English text does not. Callers get the
            // string exactly as written here.
            menuVpos_Anulacion[0] = " Anulación"; /*CastellanoLang*/
            menuVpos_Anulacion[1] = "Cancellation";/*InglesLang*/
            return menuVpos_Anulacion[GetPosLanguage(lang)] ?? menuVpos_Anulacion[0];
        }

        /// <summary>
        /// Estado no encontrado
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Stat_NotFound(string lang = "ES")
        {
            string[] stat_NotFound = new string[LanguagesCanti];
            stat_NotFound[0] = "Estado no encontrado"; /*CastellanoLang*/
            stat_NotFound[1] = "Status not found";/*InglesLang*/
            return stat_NotFound[GetPosLanguage(lang)] ?? stat_NotFound[0];
        }

        /// <summary>
        /// Los repositorios de datos deben estar asignados previamente para realizar la operación.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Stat_NotFoundConfig(string lang = "ES")
        {
            string[] stat_NotFoundConfig = new string[LanguagesCanti];
            stat_NotFoundConfig[0] = "Los repositorios de datos deben estar asignados previamente para realizar la operación."; /*CastellanoLang*/
            stat_NotFoundConfig[1] = "The data repositories must be assigned previously to perform the operation.";/*InglesLang*/
            return stat_NotFoundConfig[GetPosLanguage(lang)] ?? stat_NotFoundConfig[0];
        }

        /// <summary>
        /// Los repositorios de datos deben estar asignados previamente para realizar la operación. Si cambió el path o tipo de base de datos debe reiniciar el POS para que surta efecto.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Stat_NotFoundConfigPrint(string lang = "ES")
        {
            string[] stat_NotFoundConfigPrint = new string[LanguagesCanti];
            stat_NotFoundConfigPrint[0] = "Los repositorios de datos deben estar asignados previamente para realizar la operación. Si cambió el path o tipo de base de datos debe reiniciar el POS para que surta efecto."; /*CastellanoLang*/
            stat_NotFoundConfigPrint[1] = "The data repositories must be assigned previously to perform the operation. If the path or type of database changed, you must restart the POS to take effect.";/*InglesLang*/
            return stat_NotFoundConfigPrint[GetPosLanguage(lang)] ?? stat_NotFoundConfigPrint[0];
        }

        /// <summary>
        /// Nombre del POS existente en la base de datos, existe facturas emitidas o cerradas en cajas.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Stat_ExistName(string lang = "ES")
        {
            string[] stat_NameExist = new string[LanguagesCanti];
            stat_NameExist[0] = "Nombre del POS existente en la base de datos, existen facturas emitidas o cerradas en cajas."; /*CastellanoLang*/
            stat_NameExist[1] = "POS name existing in the database, there are invoices issued or closed in boxes.";/*InglesLang*/
            return stat_NameExist[GetPosLanguage(lang)] ?? stat_NameExist[0];
        }

        /// <summary>
        /// El POS ya posee una licencia, por favor elija otro nombre diferente al principal en la configuración.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Stat_VerifyLicense(string lang = "ES")
        {
            string[] stat_VerifyLicense = new string[LanguagesCanti];
            stat_VerifyLicense[0] = "El POS ya posee una licencia, por favor elija otro nombre diferente al principal en la configuración."; /*CastellanoLang*/
            stat_VerifyLicense[1] = "The POS already has a license, please choose a different name than the main one in the settings.";/*InglesLang*/
            return stat_VerifyLicense[GetPosLanguage(lang)] ?? stat_VerifyLicense[0];
        }

        /// <summary>
        /// El repositorio del pos ya posee un registro en Total Online.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Stat_RegisterSucces(string lang = "ES")
        {
            string[] stat_RegisterSucces = new string[LanguagesCanti];
            stat_RegisterSucces[0] = "El repositorio del pos ya posee un registro en Total Online."; /*CastellanoLang*/
            stat_RegisterSucces[1] = "The pos repository already has a registration on Total Online.";/*InglesLang*/
            return stat_RegisterSucces[GetPosLanguage(lang)] ?? stat_RegisterSucces[0];
        }

        /// <summary>
        /// La cantidad de POS en total for Online es máximo 3, por favor escoja otro nombre.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Stat_LimitSlots(string lang = "ES")
        {
            string[] stat_LimitSlots = new string[LanguagesCanti];
            // The number 3 in this text is written into both strings. The text itself does not
            // enforce any limit.
            stat_LimitSlots[0] = "La cantidad de POS en total for Online es máximo 3, por favor escoja otro nombre."; /*CastellanoLang*/
            stat_LimitSlots[1] = "The number of POS in total for Online is a maximum of 3, please choose another name.";/*InglesLang*/
            return stat_LimitSlots[GetPosLanguage(lang)] ?? stat_LimitSlots[0];
        }

        /// <summary>
        /// El Pos actualmente se encuentra desactualizado.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Stat_Update(string lang = "ES")
        {
            string[] stat_Update = new string[LanguagesCanti];
            stat_Update[0] = "Este Pos se encuentra actualmente desactualizado, comuniquese con su asesor para actualizarlo."; /*CastellanoLang*/
            stat_Update[1] = "The POS is currently out of date, contact your advisor to update it.";/*InglesLang*/
            return stat_Update[GetPosLanguage(lang)] ?? stat_Update[0];
        }

        /// <summary>
        /// Los datos han sido cargados con éxito.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Stat_LoadSuccess(string lang = "ES")
        {
            string[] stat_LoadSuccess = new string[LanguagesCanti];
            stat_LoadSuccess[0] = "Los datos han sido cargados con éxito."; /*CastellanoLang*/
            stat_LoadSuccess[1] = "The data has been successfully loaded.";/*InglesLang*/
            return stat_LoadSuccess[GetPosLanguage(lang)] ?? stat_LoadSuccess[0];
        }

        /// <summary>
        /// Empresa no asociada al repositorio, por favor comuniquese con su asesor.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Sheet_NoConfig(string lang = "ES")
        {
            string[] sheet_NoConfig = new string[LanguagesCanti];
            sheet_NoConfig[0] = "Empresa no asociada al repositorio, por favor comuniquese con su asesor."; /*CastellanoLang*/
            sheet_NoConfig[1] = "Company not associated with the repository, please contact your advisor.";/*InglesLang*/
            return sheet_NoConfig[GetPosLanguage(lang)] ?? sheet_NoConfig[0];
        }

        /// <summary>
        /// No existen datos para cargar. Debe tener al menos un catalogo (no padre).
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Sheet_NoData(string lang = "ES")
        {
            string[] sheet_NoData = new string[LanguagesCanti];
            sheet_NoData[0] = "No existen datos para cargar. Debe tener al menos un catalogo (no padre)."; /*CastellanoLang*/
            sheet_NoData[1] = "No data to load. You must have at least one catalog (not parent).";/*InglesLang*/
            return sheet_NoData[GetPosLanguage(lang)] ?? sheet_NoData[0];
        }

        /// <summary>
        /// Datos de gestión no exportados, existen facturas registradas, por lo tanto, no se puede realizar el reinicio de los datos, por favor comuniquese con su asesor.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Sheet_NoConfigWithSale(string lang = "ES")
        {
            string[] sheet_NoConfigWithSale = new string[LanguagesCanti];
            sheet_NoConfigWithSale[0] = "Datos de gestión no exportados, existen facturas registradas, por lo tanto, no se puede realizar el reinicio de los datos, por favor comuniquese con su asesor."; /*CastellanoLang*/
            sheet_NoConfigWithSale[1] = "Management data not exported, there are invoices recorded, therefore, the restart of the data cannot be performed, please contact your advisor.";/*InglesLang*/
            return sheet_NoConfigWithSale[GetPosLanguage(lang)] ?? sheet_NoConfigWithSale[0];
        }

        /// <summary>
        /// ¡Operación realizada con éxito! La información de sincronización ha sido eliminada exitosamente.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Sheet_CleanDataSucces(string lang = "ES")
        {
            string[] sheet_CleanDataSucces = new string[LanguagesCanti];
            sheet_CleanDataSucces[0] = "¡Operación realizada con éxito! La información de sincronización ha sido eliminada exitosamente."; /*CastellanoLang*/
            sheet_CleanDataSucces[1] = "Successful operation! The synchronization information has been successfully deleted.";/*InglesLang*/
            return sheet_CleanDataSucces[GetPosLanguage(lang)] ?? sheet_CleanDataSucces[0];
        }

        /// <summary>
        /// La información de sincronoización, no ha podido ser eliminada con éxito.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string Sheet_CleanDataError(string lang = "ES")
        {
            string[] sheet_CleanDataError = new string[LanguagesCanti];
            sheet_CleanDataError[0] = "La información de sincronoización, no ha podido ser eliminada con éxito."; /*CastellanoLang*/
            sheet_CleanDataError[1] = "The synchronization information, could not be deleted successfully.";/*InglesLang*/
            return sheet_CleanDataError[GetPosLanguage(lang)] ?? sheet_CleanDataError[0];
        }

        /// <summary>
        /// Error al anular el documento o intercambiar los productos, verifique.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string ErrorAnullmentAdv(string lang = "ES")
        {
            string[] errorAnullmentAdv = new string[LanguagesCanti];
            errorAnullmentAdv[0] = "Error al anular el documento o intercambiar los productos, verifique."; /*CastellanoLang*/
            errorAnullmentAdv[1] = "Error canceling the document or exchanging products, verify.";/*InglesLang*/
            return errorAnullmentAdv[GetPosLanguage(lang)] ?? errorAnullmentAdv[0];
        }

        /// <summary>
        /// No ha sido posible completar su registro, por favor verifique la fecha del computador o comuniquese con la empresa.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string ErrorInsertAdv(string lang = "ES")
        {
            string[] errorInsertAdv = new string[LanguagesCanti];
            errorInsertAdv[0] = "No ha sido posible completar su registro, por favor verifique la fecha del computador o comuniquese con la empresa."; /*CastellanoLang*/
            errorInsertAdv[1] = "It has not been possible to register, please verify the date of the computer or contact the company.";/*InglesLang*/
            return errorInsertAdv[GetPosLanguage(lang)] ?? errorInsertAdv[0];
        }

        /// <summary>
        /// Hay un error al procesar el comando, por favor intente mas tarde, si el error persiste comuniquese con su asesor.
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string ErrorProcessCommand(string lang = "ES")
        {
            string[] errorProcessCommand = new string[LanguagesCanti];
            errorProcessCommand[0] = "Hay un error al procesar el comando, por favor intente mas tarde, si el error persiste comuniquese con su asesor."; /*CastellanoLang*/
            errorProcessCommand[1] = "There is an error while processing the command, please try later, if the error persists contact your advisor.";/*InglesLang*/
            return errorProcessCommand[GetPosLanguage(lang)] ?? errorProcessCommand[0];
        }
    }
}
