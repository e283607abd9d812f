/*
 * SQL for recording machine details of a station. It covers a schema and insert for
 * TStationResources snapshots, inserts for CPU readings into ResourcesInfo and disk entries into
 * DiskInfo, and a reset over both. The two inserts write Stage '0', and UpdateResetValue turns
 * every Stage '0' row into '1', so Stage '0' marks the rows written since the last reset. These
 * statements expect ResourcesInfo and DiskInfo to exist.
 */
using System;
using System.Linq;

namespace GarnoVio.Project.Sql
{
    public class TStationResources_SQL
    {
        public TStationResources_SQL()
        {

        }
        /// <summary>
        /// Apart from Id, every column is text with an empty-string default, including counts,
        /// speeds and flags such as IsLogin and IsSync. The exceptions are
        /// SistemMemoryPhysicalUsage, which is numeric, and DateCreationAt, which may be NULL.
        /// </summary>
        public static string CreateStationResources
        {
            get
            {
                // SQLite ignores the VARCHAR lengths, so a longer value is stored whole. IF NOT
                // EXISTS leaves an existing table as it is, so changed columns reach only new
                // databases.
                return @"CREATE TABLE IF NOT EXISTS TStationResources (
                             Id            		    INTEGER	    NOT NULL PRIMARY KEY AUTOINCREMENT
                            ,GISUID                     VARCHAR(100)    NOT NULL DEFAULT('')
                            ,StationCode                VARCHAR(15) 	NOT NULL DEFAULT('')
                            ,Date                       VARCHAR(10) 	NOT NULL DEFAULT('')
                            ,Time                   	VARCHAR(8)  	NOT NULL DEFAULT('')
                            ,CpuArchitecture            VARCHAR(10) 	NOT NULL DEFAULT('')
                            ,CpuKernelInitial           VARCHAR(10) 	NOT NULL DEFAULT('')
                            ,CpuKernelNow               VARCHAR(10) 	NOT NULL DEFAULT('')
                            ,CpuModelName               VARCHAR(50) 	NOT NULL DEFAULT('')
                            ,CpuName                    VARCHAR(50) 	NOT NULL DEFAULT('')
                            ,CpuSpeed                   VARCHAR(10) 	NOT NULL DEFAULT('')
                            ,DateCreationAt             DATETIME        NULL
                            ,Describes                  VARChAR(1021)	NOT NULL DEFAULT('') 			
                            ,GroupSystem                VARChAR(50) 	NOT NULL DEFAULT('')
                            ,IpLocalAddress             VARChAR(50) 	NOT NULL DEFAULT('')
                            ,IpLocalMac                 VARChAR(50) 	NOT NULL DEFAULT('')
                            ,IpPublicAddress            VARChAR(50) 	NOT NULL DEFAULT('')
                            ,IsLogin                    VARChAR(10) 	NOT NULL DEFAULT('')
                            ,IsSync                     VARChAR(10) 	NOT NULL DEFAULT('')
                            ,Keyboard                   VARCHAR(50) 	NOT NULL DEFAULT('')
                            ,OsBuild                    VARCHAR(10) 	NOT NULL DEFAULT('')
                            ,OsName                     VARCHAR(650)	NOT NULL DEFAULT('')
                            ,OsVersionFull              VARCHAR(50) 	NOT NULL DEFAULT('')
                            ,OsVersionMajor             VARChAR(10) 	NOT NULL DEFAULT('')
                            ,ProcessCount               VARChAR(10) 	NOT NULL DEFAULT('')
                            ,ProcessMostExpensive       VARCHAR(50) 	NOT NULL DEFAULT('')
                            ,ProcessRunningAdministrator VARChAR(10) 	NOT NULL DEFAULT('')
                            ,ProcessRunningAsService     VARChAR(10) 	NOT NULL DEFAULT('')
                            ,ProcessRunningUserInterfaces VARChAR(10) 	NOT NULL DEFAULT('')
                            ,SistemMemoryPhysicalUsage   BIGINT	        NOT NULL DEFAULT(0)
                            ,SistemMemoryTotal           VARChAR(10) 	NOT NULL DEFAULT('')
                            ,SistemMemoryUsage           VARCHAR(10) 	NOT NULL DEFAULT('')
                            ,TimeSync                    VARCHAR(10) 	NOT NULL DEFAULT('')
                            ,Type                        VARCHAR(10) 	NOT NULL DEFAULT('')
                            ,UserName                    VARCHAR(50) 	NOT NULL DEFAULT('')
                            ,UsernameDomain              VARCHAR(50) 	NOT NULL DEFAULT('')
                            ,Uuid                        VARCHAR(650)	NOT NULL DEFAULT('')
                            ,VersionApp                  VARCHAR(10) 	NOT NULL DEFAULT('')
                            ,WindowsProductKey           VARCHAR(50) 	NOT NULL DEFAULT('')
                            );
                          ";
            }
        }

        public static string TPostStationResources
        {
            get
            {
                // The group value must be bound under @TGroupSystem. If it stays unbound it is
                // NULL, which the NOT NULL GroupSystem column rejects. Every other parameter
                // follows its column's name, in the same order as the column list.
                return @"
                   insert into TStationResources(  GISUID          
                        ,StationCode                      
                        ,Date                             
                        ,Time                             
                        ,CpuArchitecture                  
                        ,CpuKernelInitial                 
                        ,CpuKernelNow                     
                        ,CpuModelName                     
                        ,CpuName                          
                        ,CpuSpeed                         
                        ,DateCreationAt                   
                        ,Describes                        
                        ,GroupSystem                      
                        ,IpLocalAddress                   
                        ,IpLocalMac                       
                        ,IpPublicAddress                  
                        ,IsLogin                          
                        ,IsSync                           
                        ,Keyboard                         
                        ,OsBuild                          
                        ,OsName                           
                        ,OsVersionFull                    
                        ,OsVersionMajor                   
                        ,ProcessCount                     
                        ,ProcessMostExpensive             
                        ,ProcessRunningAdministrator      
                        ,ProcessRunningAsService          
                        ,ProcessRunningUserInterfaces     
                        ,SistemMemoryPhysicalUsage        
                        ,SistemMemoryTotal                
                        ,SistemMemoryUsage                
                        ,TimeSync                         
                        ,Type                             
                        ,UserName                         
                        ,UsernameDomain                   
                        ,Uuid                             
                        ,VersionApp                       
                        ,WindowsProductKey) values(
	                              @GISUID            
                                 ,@StationCode         
                                 ,@Date                
                                 ,@Time                
                                 ,@CpuArchitecture     
                                 ,@CpuKernelInitial    
                                 ,@CpuKernelNow        
                                 ,@CpuModelName        
                                 ,@CpuName             
                                 ,@CpuSpeed            
                                 ,@DateCreationAt      
                                 ,@Describes           
                                 ,@TGroupSystem         
                                 ,@IpLocalAddress      
                                 ,@IpLocalMac          
                                 ,@IpPublicAddress     
                                 ,@IsLogin             
                                 ,@IsSync              
                                 ,@Keyboard            
                                 ,@OsBuild             
                                 ,@OsName              
                                 ,@OsVersionFull       
                                 ,@OsVersionMajor      
                                 ,@ProcessCount        
                                 ,@ProcessMostExpensive
                                 ,@ProcessRunningAdministrator 
                                 ,@ProcessRunningAsService   
                                 ,@ProcessRunningUserInterfaces
                                 ,@SistemMemoryPhysicalUsage   
                                 ,@SistemMemoryTotal           
                                 ,@SistemMemoryUsage           
                                 ,@TimeSync                    
                                 ,@Type                        
                                 ,@UserName                    
                                 ,@UsernameDomain              
                                 ,@Uuid                        
                                 ,@VersionApp                  
                                 ,@WindowsProductKey   );";
            }
        }

        /// <summary>
        /// Appends one CPU reading. Id is the current row count plus one, so with 4 rows the new Id
        /// is 5. That keeps Ids sequential and distinct only while rows are appended and never
        /// deleted.
        /// </summary>
        public static string InsertResourcesInfo
        {
            get
            {
                // DateTime comes from datetime('now','localtime'), which is local time as
                // YYYY-MM-DD HH:MM:SS text, and Stage starts as the text '0'. Only Code, GisUid,
                // CpuKernel and CpuSpeed are bound by the caller.
                return @"	insert into ResourcesInfo (
	                                                  Id 
	                                                 ,Code 
	                                                 ,GisUid 
	                                                 ,DateTime 
	                                                 ,CpuKernel 
	                                                 ,CpuSpeed 
						                             ,Stage   
                                                 )values(
	                                                   (Select (count(*) + 1) from ResourcesInfo r) 
	                                                 , @Code 
	                                                 , @GisUid 
	                                                 , datetime('now','localtime') 
	                                                 , @CpuKernel 
	                                                 , @CpuSpeed 
						                             , '0'

						                     );";
            }
        }

  
        /// <summary>
        /// Appends one disk entry with the same local timestamp and Stage '0' as
        /// InsertResourcesInfo. The caller supplies GisUid and the disk fields, and no Id column is
        /// listed.
        /// </summary>
        public static string InsertDiskInfo
        {
            get
            {
                return @"	insert into DiskInfo ( 
	                                                  GisUid 
	                                                 ,DiskId 
	                                                 ,DiskLetter 
	                                                 ,DiskSerialName 
	                                                 ,DiskType 
	                                                 ,RootLetter 
	                                                 ,DateTime 
						                             ,Stage 
						                    )values( 
	                                                   @GisUid 
	                                                 , @DiskId 
	                                                 , @DiskLetter 
	                                                 , @DiskSerialName 
	                                                 , @DiskType 
	                                                 , @RootLetter 
	                                                 , datetime('now','localtime') 
	                                                 ,'0'
						                    );";
            }
        }


        /// <summary>
        /// Two UPDATE statements in one string, so the text needs an executor that runs both. Stage
        /// is matched as '0' and set to '1', the same text the inserts write. Rows already at '1'
        /// are left alone, so a second run changes nothing more.
        /// </summary>
        public static string UpdateResetValue
        {
            get
            {
                return @"Update ResourcesInfo set Stage = '1' where Stage = '0'; 
                     update DiskInfo set Stage = '1' where Stage = '0';";
            }
        }

    }
}
