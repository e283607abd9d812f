/*
 * Provides the scripts for the hotkey tables Spkeyb_Module, Spkeyb_Funct and Spkeyb_CConfig, plus
 * one seed row for each. The seed configuration row refers to module '01' and function 'f00001',
 * which the other two seed inserts create. No foreign keys are declared, so the database accepts
 * the inserts in any order, but all three are needed for the rows to match. Each CREATE must run
 * before its INSERT.
 */
using System.Data.SqlClient;
using GarnoVio.Package;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace GarnoVio.SimplitPOS.Query
{
    public static class InitHotKey
    {
        /// <summary>
        /// The primary key is the pair of function code and module code, so one function code may
        /// repeat under different modules. Its module code allows 5 characters, while
        /// Spkeyb_Module.code_sHKModul allows 7.
        /// </summary>
        public static string TranCreate_TASPHKFunct
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[Spkeyb_Funct](
	                    [code_sHKFunct] [varchar](7) NOT NULL,
	                    [code_sHKModul] [varchar](5) NOT NULL,
	                    [description_sHKFunct] [varchar](30) NOT NULL,
                    CONSTRAINT [PK_Spkeyb_Funct_1] PRIMARY KEY CLUSTERED
                    ([code_sHKFunct] ASC,[code_sHKModul] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON)ON [PRIMARY]) ON [PRIMARY]";
            }
        }


        public static string TranCreate_TaspTASPHKModule
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[Spkeyb_Module](
	                    [code_sHKModul] [varchar](7) NOT NULL,
	                    [description_sHKModul] [varchar](30) NOT NULL,
                    CONSTRAINT [PK_Spkeyb_Module_1] PRIMARY KEY CLUSTERED
                    ([code_sHKModul] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON)ON [PRIMARY]) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Holds one row per code_Cconfig. Module, function and keyboard codes are all required,
        /// and sticker_Color is the only nullable column.
        /// </summary>
        public static string TranCreate_Tasp_TASPHKConfig
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[Spkeyb_CConfig](
	                    [code_Cconfig] [varchar](10) NOT NULL,
	                    [code_Module] [varchar](5) NOT NULL,
	                    [code_Function] [varchar](7) NOT NULL,
	                    [code_IdKeyBoard] [varchar](10) NOT NULL,
	                    [sticker_Color] [int] NULL,
                    CONSTRAINT [PK_Spkeyb_CConfig_1] PRIMARY KEY CLUSTERED
                    ([code_Cconfig] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON)ON [PRIMARY]) ON [PRIMARY]";
            } 
        }

        
        /// <summary>
        /// Each seed insert writes a fixed primary-key value, so running it a second time fails
        /// with a key violation.
        /// </summary>
        public static string TranInsertDefault_Funct
        {
            get
            {
                return @"INSERT INTO [Spkeyb_Funct] ([code_sHKFunct],[code_sHKModul],[description_sHKFunct]) VALUES ('f00001','01','NUEVA NOTA')";
            }
        }


        public static string TranInsertDefault_Module
        {
            get
            {
                return @"INSERT INTO [Spkeyb_Module] ([code_sHKModul],[description_sHKModul]) VALUES ('01','NOTA DE EXHIBICIÓN')";
            }
        }


        /// <summary>
        /// The codes here match the rows written by TranInsertDefault_Module and
        /// TranInsertDefault_Funct, and the sticker color is set to 0.
        /// </summary>
        public static string TranInsertDefault_Config
        {
            get
            {
                return @"INSERT INTO [Spkeyb_CConfig] ([code_Cconfig],[code_Module],[code_Function],[code_IdKeyBoard],[sticker_Color]) VALUES ('c00001','01','f00001','k00001',0)";
            }
        }
    }
}
