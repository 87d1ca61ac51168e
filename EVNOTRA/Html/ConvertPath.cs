/*
 * Maps a URI to a file path under a local root folder, turning each URI path segment into a
 * subfolder and creating those folders on disk as it goes. The query string is dropped, and a path
 * that names a folder gets the file name index.html.
 */
using System;
using System.IO;
namespace EVNOTRA.Html
{
    public class ConvertPath
    {
        public static string convertFilename(Uri uri,string AimRootPath)
        {
            string aim=AimRootPath;

            // AimRootPath must not be empty. A backslash is added only when the root does not
            // already end with one.
            if(aim[aim.Length-1] != '\\')
                aim += "\\";

            int beginIndex = 0 ;
            int endIndex;


            string path = uri.PathAndQuery ;
    

            int i = path.IndexOf("?");

            if(!(i==-1))
            {
                path = path.Substring(0,i);
            }



            int dirIndex = path.LastIndexOf('/') ;
            int fileIndex = path.LastIndexOf('.') ;

            // A last segment with no dot is treated as a folder, so /a/b becomes /a/b/index.html.
            if( ! (path[path.Length-1]=='/') )
            {
                if(dirIndex>fileIndex)
                    path += "/index.html";
                    
            }

            dirIndex = path.LastIndexOf('/') ;

         
                
                string fileName="";
                if(!(dirIndex == -1))
                {
                    fileName = path.Substring( 1+dirIndex);
                    
					path = path.Substring( 0,1+dirIndex );
                  
                    if(fileName.Equals(""))
                        fileName = "index.html";

                    
                }


            beginIndex=1;

            
            // Example: root C:\out and /a/b/page.html?x=1 create C:\out\a and then C:\out\a\b, and
            // return C:\out\a\b\page.html.
            do
            {
                endIndex = path.IndexOf('/',beginIndex) ;

                
                if(!(endIndex == -1))
                {

                    string dirName = path.Substring(beginIndex,endIndex-beginIndex);
					



                    aim += dirName;
                    aim += "\\";

                    // Each level is created before the next one is appended, so the returned
                    // file's folder exists. CreateDirectory does nothing for a folder that already
                    // exists.
                    Directory.CreateDirectory(aim);
                    beginIndex = endIndex+1 ;


                }
            }while(!(endIndex == -1)) ;

		
            aim += fileName;

            return aim;

        }
    }
}
