using System;
using System.Xml;

namespace CheckCharType{
    public class Validate{
        /// <summary>
        /// Returns true unless the named check finds a disallowed character. Missing child nodes,
        /// null or empty data, or an unrecognised check name all return true. For example, "O'Neil"
        /// passes "ABC", while "A1" fails at '1'.
        /// </summary>
        public bool DoCheck(string data, XmlNode paramNode){
            bool ret = true;
            // Starts as "" so the exception message can include it even when failure happens
            // before the child node is read.
            string chkValue = "";
            char onechar;
            try{
                if( paramNode.HasChildNodes ){
                    if( ! string.IsNullOrEmpty( data ) ){
                        // Only the first child's text selects the check, and the switch matches it
                        // exactly, including case.
                        chkValue = paramNode.FirstChild.InnerText;
                        switch(chkValue){
                            case("ABC"):
                                // Scans left to right and stops at the first rejected character.
                                for( int i=0; i < data.Length; i++){
                                    onechar = data[i];
                                    if(    ('A' <= onechar && onechar <= 'Z')
                                        || ('a' <= onechar && onechar <= 'z')
                                        || onechar == ' ' || onechar == '\'' || onechar == '-' ){
                                    }else{
                                        ret = false;
                                        // Leaves both the loop and the switch, skipping straight
                                        // to the return with false.
                                        goto END;
                                    }
                                }
                                break;
                            case("SYL"):
                                for( int i=0; i < data.Length; i++){
                                    onechar = data[i];
                                    // Accepts only code units 65381 through 65439 plus the ASCII
                                    // space, so a full-width space fails.
                                    if(    65381 <= onechar && onechar <= 65439
                                        || onechar == ' ' ){
                                    }else{
                                        ret = false;
                                        goto END;
                                    }
                                }
                                break;
                            case("IDE"):
                                for( int i=0; i < data.Length; i++){
                                    // Each UTF-16 code unit is tested separately. A character
                                    // outside the Basic Multilingual Plane arrives as surrogate
                                    // halves, which lie in none of the listed ranges, so it fails.
                                    onechar = data[i];
                                    if(    19968 <= onechar && onechar <= 40959 // CJK unified ideographs
                                        || 13312 <= onechar && onechar <= 19903 // CJK extension A
                                        || 63744 <= onechar && onechar <= 64255 // CJK compatibility ideographs
                                        || 65280 <= onechar && onechar <= 65519 // half-width and full-width forms
                                        || 12352 <= onechar && onechar <= 12447 // hiragana
                                        || 12448 <= onechar && onechar <= 12543 // katakana
                                        || 12784 <= onechar && onechar <= 12799 // katakana phonetic extensions
                                        || onechar == ' ' ){
                                    }else{
                                        ret = false;
                                        goto END;
                                    }
                                }
                                break;
                        }
                    }
                }
            }catch(Exception e){
                // A null paramNode also ends up here. The original exception is kept as the inner
                // exception.
                throw new Exception("CheckCharType Exception. data=" + data + ", chkValue=" + chkValue + ".", e);
            }
            END:
            return ret;
        }
    }
}
