using System;
using System.IO;
using System.Text;

namespace Cymera
{
  class FitsHeader
  {
    string sFitsHeader;
    const int HeaderLength = 2880; //number of chars in one header block
    const int RecordLen = 80;  //number of chars in each FITS record
    const int MaxNumOfHeaderBlocks = 5; //maximum no of header blocks allowed (some of which may be unused)
    internal double FitsXLen = 640.0;
    internal double FitsYLen = 480.0;
    internal double FitsXPixelWidth = 9.0;
    internal double FitsYPixelWidth = 9.0;
    internal double FitsFocalLen = 1500.0;
    internal double FitsRA = 1.0;
    internal double FitsDec = 1.0;

    private string WorkingHeader = ""; //used to hold header during creation before writing to file.
    private string FitsFN = "C:\\Default.fit";
    private string EndString = "END                                                                             ";

    string BlankLine = "                                                                                ";
    int NoOfHeaderBlocks = 0;
    bool BadHeader = false;
    bool ExtendedHeader = false;

    internal FitsHeader()
    {

    }

    //Header processing for existing headers (from Camera data)
    internal bool GetValuesFromHeader(string fn)
    {
      try
      {
        GetFitsHeader(fn);
        // An empty string means the header was bad or unreadable; any header that was read is at
        // least one 2880-char block.
        if (sFitsHeader.Length < 100)
          return false; //i.e. some basic error
        FitsXLen = GetDoubleFromHeader("NAXIS1");
        FitsYLen = GetDoubleFromHeader("NAXIS2");
        FitsXPixelWidth = GetDoubleFromHeader("XPIXSZ");
        FitsYPixelWidth = GetDoubleFromHeader("YPIXSZ");
        FitsRA = GetAngleOrDoubleFromHeader("OBJCTRA", true);

        // Values at or below -9999.98 are the "not found" and "unparsable" markers from the
        // getters, so RA falls back to another key.
        if (FitsRA <= -9999.98)
          FitsRA = GetAngleOrDoubleFromHeader("RA ", true);

        FitsDec = GetAngleOrDoubleFromHeader("OBJCTDEC", false);
        if (FitsDec <= -9999.98)
          FitsDec = GetAngleOrDoubleFromHeader("DEC ", false);

        FitsFocalLen = GetDoubleFromHeader("FOCALLEN");
      }
      catch
      {
        FitsRA = -9999.99;
        FitsDec = -9999.99;
        return false;
      }
      return true;
    }


    /// <summary>
    /// Reads the header of a pre-existing fits Image
    /// </summary>
    /// <param name="FileName"></param>
    /// <returns></returns>
    internal bool OpenHeader(string FileName)
    {
      WorkingHeader = GetFitsHeader(FileName);
      if (WorkingHeader.Length < FitsHeader.HeaderLength)
        return false;
      return true;
    }

    /// <summary>
    /// Used after OpenHeader to modify the Workingheader by an update
    /// or (with blank comment) appending a new KeyName at the end.
    /// </summary>
    /// <param name="KeyName"></param>
    /// <param name="KeyValue"></param>
    /// <param name="Comment"></param>
    /// <returns></returns>
    internal bool AddLineToHeader(string KeyName, string KeyValue, string Comment)
    {
      return UpdateOrCreateHeaderLine(KeyName, KeyValue, Comment, WorkingHeader);
    }

    /// <summary>
    /// Write all changes made with AddLineToHeader to the Image header.
    /// Without this, no changes made by AddLineToHeader
    /// will get written to the FITS Image header
    /// </summary>
    /// <param name="FileName"></param>
    /// <returns></returns>
    internal bool WriteHeader(string FileName)
    {
      return WriteNewHeader(FileName, WorkingHeader);
    }


    // private functions
    /// <summary>
    /// Make a blank header block to extend existing header
    /// </summary>
    /// <param name="Block"></param>
    /// <returns></returns>
    private string ExtendWithBlankBlock(string Block)
    {
      for (int i = 0; i < 36; i++)
        Block += BlankLine;
      ExtendedHeader = true;
      return Block;
    }


    /// <summary>
    /// ValueS has max length of 19 chars
    /// + 8 for keyname
    /// + 2 for '=' sign + 1 for space
    /// + ' ' + comment (note that comment must start with '/' symbol)
    /// ValueS strings are right justified
    /// within their own allocated space just before the '/' symbol.
    /// The whole line is truncated or padded with blanks to 80 chars.
    /// </summary>
    /// <param name="KeyName"></param>
    /// <param name="ValueS"></param>
    /// <param name="Comment"></param>
    /// <returns></returns>
    private string MakeNewHeaderLine(string KeyName, string ValueS, string Comment)
    {
      string UpdateLine = KeyName;
      while (UpdateLine.Length < 8)
        UpdateLine += " ";

      // Key is padded to 8 chars, so '=' lands in column 9 as FITS expects.
      UpdateLine += "=  ";
      // Only one leading and one trailing space are trimmed; an empty ValueS throws here and the
      // caller's catch returns false.
      if (ValueS[0] == ' ')
        ValueS = ValueS.Substring(1);
      if (ValueS[ValueS.Length - 1] == ' ')
        ValueS = ValueS.Substring(0, ValueS.Length - 1);
      if (ValueS.Length > 19)
        ValueS = ValueS.Substring(0, 19);
      // Right-justifies the value in a 19-char field, e.g. "1500" becomes 15 spaces plus "1500",
      // which ends the value at column 30.
      for (; ValueS.Length < 19; ValueS = " " + ValueS)
      { }
      UpdateLine += ValueS + " ";
      // A '/' in the first two chars is taken as the comment marker already present; otherwise one
      // is added. An empty Comment throws at Comment[0] only when it holds a '/', so "" simply
      // becomes "/".
      if ((Comment.IndexOf("/") >= 0) && Comment.IndexOf("/") < 2)
      {
        if (Comment[0] == ' ')
          Comment = Comment.Substring(1);
      }
      else
        Comment = "/" + Comment;
      UpdateLine += Comment;
      if (UpdateLine.Length > FitsHeader.RecordLen)
        UpdateLine = UpdateLine.Substring(0, FitsHeader.RecordLen);
      while (UpdateLine.Length < FitsHeader.RecordLen)
        UpdateLine += " ";
      return UpdateLine;
    }

    private int FindStartOfImageBlock(byte[] b)
    {
      string s = "";
      int Rem = 0;
      int I = 0;
      int NBH = -1;
      int ByteCnt = 0;
      do
      {
		  s += Encoding.ASCII.GetString(b, ByteCnt, HeaderLength);
        int f = s.IndexOf("END                      ");
        if (f >= 0)
        {
          // END only counts when it begins an 80-char record; the same letters inside a value or
          // comment give a nonzero remainder and are ignored.
          Rem = f % FitsHeader.RecordLen;
          if (Rem == 0)
          {
            NBH = I * HeaderLength + HeaderLength;
            break;
          }
        }
        ByteCnt += HeaderLength;
        I++;
      }
      while (I < MaxNumOfHeaderBlocks);
      // Reached only when no END was found in MaxNumOfHeaderBlocks blocks; -1 is returned so the
      // caller does not rewrite the file.
      if (I >= MaxNumOfHeaderBlocks)
      {
        NBH = -1;
      }
      return NBH;
    }

    /// <summary>
    /// Writes out the header where it pre-exists, or extends the header
    /// by copying the image and not more than 5 header blocks,
    /// or simply writes it out again. 
    /// </summary>
    /// <param name="FileN"></param>
    /// <param name="Header"></param>
    /// <returns></returns>
    private bool WriteNewHeader(string FileN, string Header)
    {
      FitsFN = FileN;

      // Header must be a multiple of 36 headerRecords (passed in here as 80 byte strings)
      // else we need to extend the header with 2880 byte blocks, in 80 byte chunks of blanks
      // then finish with "END" + 77 spaces to make it up to 80 chars
      //note that the header is written with 1 byte for 1 char.

      try
      {
        if (ExtendedHeader)
        {
          // Need to write out old image in newly extended header state
          // find and read into ByteArray the IMG portons,
          // then write out the new header followed by the IMG
          try
          {
            byte[] b, ba, bb; //byteArrays

            // The reader's stream is read from position 0, so ReadBytes(NewStart) takes exactly
            // the old header and the next read takes everything after it.
            FileStream fs = new FileStream(FileN, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            //Load the whole file, then find the image start after the "END " record
            b = File.ReadAllBytes(FileN);
            int NewStart = FindStartOfImageBlock(b);
            if (NewStart < 0)
            {
              br.Close();
              return false;
            }

            ba = br.ReadBytes(NewStart); //this is the old header
            // Only the image bytes are written back; the old header in ba is replaced whole by the
            // new, longer Header.
            bb = br.ReadBytes(b.Length - NewStart);  // this is the image itself
            br.Close();

            // Opened for Write without truncation, so the file is overwritten from byte 0; the new
            // header is longer than the old one, so the rewritten file is at least as long as
            // before.
            fs = new FileStream(FileN, FileMode.Open, FileAccess.Write);
            BinaryWriter bw = new BinaryWriter(fs);
            byte[] NewHeader = Encoding.ASCII.GetBytes(Header);          
            bw.Write(NewHeader);
            bw.Write(bb);
            bw.Close();
          }
          catch
          {
            return false;
          }
        }
        else
        {
          try
          {
            // The header here is the same length as the one read, so writing it at offset 0 over
            // the old header leaves the image bytes untouched.
            FileStream fs = new FileStream(FileN, FileMode.Open, FileAccess.ReadWrite);
            BinaryWriter bw = new BinaryWriter(fs);
            byte[] NewHeader = Encoding.ASCII.GetBytes(Header);
            bw.Write(NewHeader);
            bw.Close();
          }
          catch
          {
            return false;
          }
        }
        return true;
      }
      catch
      {
        return false;
      }
    }


    /// <summary>
    /// Finds a KeyName & if it exists and Comment.Length>0 then
    /// updates the keyname with value and comment replaced by the given values
    /// if comment.length=0 then old comment is used with new value & keyname
    /// If it does not exist, it is added before the END of the header, appending a new Header Block if needed.
    /// </summary>
    /// <param name="KeyName"></param>
    /// <param name="Value"></param>
    /// <param name="Comment"></param>
    /// <param name="Header"></param>
    /// <exception cref="Exception">catches internal errors and returns false</exception>
    /// <returns></returns>
    private bool UpdateOrCreateHeaderLine(string KeyName, string Value, string Comment, string Header)
    {
      try
      {
        // A key name can also occur inside another record's value or comment, so a match only
        // counts when it starts at a multiple of 80.
        int Loc = Header.IndexOf(KeyName.PadRight(8));
        while ((Loc >= 0) && (Loc % FitsHeader.RecordLen != 0))
          Loc = Header.IndexOf(KeyName.PadRight(8), Loc + 1);
        int Rem = Loc % FitsHeader.RecordLen;
        if ((Loc >= 0) && (Rem == 0))
        {
          // This is an existing header line
          // find it & read its comment characters after '/'
          // if new comment is zero length leave it alone
          // remove old line
          // insert new one at the right spot           
          string OldLine = Header.Substring(Loc, FitsHeader.RecordLen);
          string NewLine;
          // Search for '/' & take the rest as comment unless new Comment is not blank.
          if (Comment.Length < 1)
          {
            int Ind = OldLine.IndexOf("/");
            // A '/' before column 16 lies inside the key or value field rather than starting a
            // comment, so the old comment is kept only when the '/' is at 16 or later.
            if (Ind >= 16)
              Comment = OldLine.Substring(Ind);
          }
          NewLine = MakeNewHeaderLine(KeyName, Value, Comment);
          // Remove then Insert of exactly 80 chars keeps every other record at its offset and the
          // header length unchanged.
          Header = Header.Remove(Loc, FitsHeader.RecordLen);
          Header = Header.Insert(Loc, NewLine);
          WorkingHeader = Header;
          return true;
        }
        else
        {
          //we need to find the END record
          Loc = Header.IndexOf("END                                    ");
          Rem = Loc % FitsHeader.RecordLen;
          if ((Loc >= 0) && (Rem == 0))
          {
            //we found an END and it's actually an END (i.e. it starts a record)
            // so now find where that record lies within its header block
            Rem = Loc % HeaderLength;
            // If END is the last record of its block, the two records removed below would run past
            // the end of the header, so a blank block is appended first.
            if (Rem >= HeaderLength - FitsHeader.RecordLen)
            {
              //END is the last record of the block, so there is no room to insert
              Header = ExtendWithBlankBlock(Header); //adds 2880 blank chars at the end of the existing header
            }
            // replace the END record and the blank record after it
            // with the new line followed by END
            string NewLine;
            NewLine = MakeNewHeaderLine(KeyName, Value, Comment);

            // Takes out END plus the blank record after it and puts back the new line plus END, so
            // the header length stays a multiple of 80 and END moves down one record.
            Header = Header.Remove(Loc, 2 * FitsHeader.RecordLen);
            Header = Header.Insert(Loc, NewLine + EndString);
            WorkingHeader = Header;
            return true;
          }
          else
          {
            // With neither a matching key nor an END record the header is left unchanged, yet true
            // is still returned.
            WorkingHeader = Header;
          }
        }
      }
      catch
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Writes a file out as a single string that should be easy to read with a text editor or with excel
    /// </summary>
    /// <param name="Path"></param>
    /// <param name="FileName"></param>
    /// <param name="Header"></param>
    private void WriteHeaderToFile(string Path, string FileName, string Header)
    {
      System.IO.StreamWriter objWriter = new System.IO.StreamWriter(Path + FileName);
      string sub = "";
      for (int i = 0; i < (Header.Length / RecordLen); i++)
      {
        sub = Header.Substring((i * RecordLen), RecordLen);
        objWriter.WriteLine(i.ToString() + "," + sub);
      }
      objWriter.Close();
    }

    private bool IsValidHeaderChars(byte[] ba)
    {
      for (int i = 0; i < ba.Length; i++)
      {
        byte b = ba[i];
        if (((b < 32) || (b > 126)))
          return false;
      }
      return true;
    }

    /// <summary>
    /// Get header block(s) - only the header, not the image
    /// It then tests for END
    /// if not found it gets the next block, up to the maximum number of header blocks
    /// If Header is invalid, it clears the header string & sets BadHeader to true
    /// </summary>
    private string GetFitsHeader(string fn)
    {
      FitsFN = fn;
      FileStream fs = null;
      BinaryReader br = null;
      try
      {
        fs = new FileStream(fn, FileMode.Open, FileAccess.Read);
        br = new BinaryReader(fs);
        byte[] b = new byte[HeaderLength + 1];
        sFitsHeader = "";
        NoOfHeaderBlocks = 0;
        while (true)
        {
          // Reads one 2880-byte block at a time; a short read means the file ended before an END
          // record was found.
          b = br.ReadBytes(HeaderLength);
          if (b.Length < HeaderLength)
          {
            BadHeader = true;
            break;
          }
          // Header bytes must be printable ASCII (32 to 126); reaching binary image data before
          // END marks the header bad.
          if (!IsValidHeaderChars(b))
          {
            BadHeader = true;
            break;
          }
          sFitsHeader += Encoding.ASCII.GetString(b, 0, HeaderLength);
          NoOfHeaderBlocks++;
          // Stops after more than MaxNumOfHeaderBlocks blocks without clearing BadHeader, so the
          // result then depends on its earlier value.
          if (NoOfHeaderBlocks > MaxNumOfHeaderBlocks)
          {
            break;
          }
          // The search needs "END" followed by spaces, so a key such as ENDTIME does not end the
          // header.
          if (sFitsHeader.IndexOf("END                                                                           ") > 0)
          {
            BadHeader = false;
            break;
          }
        }
        if (BadHeader)
          sFitsHeader = "";
        br.Close();
      }
      catch
      {
        BadHeader = true;
        sFitsHeader = "";
        if (br != null)
          br.Close();
      }
      return sFitsHeader;
    }

    private double GetDoubleFromHeader(string namStr)
    {
      double d;
      int s = sFitsHeader.IndexOf(namStr, 0);
      if (s >= 0)
      {
        int s2 = sFitsHeader.IndexOf("=", s);
        if (s2 >= 0)
        {
          s2++;
          // Skips the spaces after '=' to reach the first char of the value.
          while (s2 < sFitsHeader.Length)
          {
            if (sFitsHeader[s2] != ' ')
              break;
            s2++;
          }
        }
        if (s2 < sFitsHeader.Length)
        {
          int e = s2 + 1;
          // The value ends at the first space after it; with no space before the end of the
          // header, -9999.98 is returned.
          while (e < sFitsHeader.Length)
          {
            if (sFitsHeader[e] == ' ') { break; }
            e++;
          }
          if (e < sFitsHeader.Length)
          {
            string s3 = sFitsHeader.Substring(s2, e - s2);
            try
            {
              d = myUtils.MyConvertToDouble(s3);
            }
            catch
            {
              // Not-found markers: -9999.99 when there is no key, -9999.98 when there is no value,
              // -9999.97 when the value does not convert.
              d = -9999.97;
            }
          }
          else
            d = -9999.98;
        }
        else
          d = -9999.98;
      }
      else
        d = -9999.99;
      return d;
    }

    private double GetAngleOrDoubleFromHeader(string namStr, bool hms) /// result is always in Rads
    {
      int s = sFitsHeader.IndexOf(namStr, 0);
      double d = -9999.99;
      if (s >= 0)
      {
        int s2 = sFitsHeader.IndexOf("=", s);
        int s3 = s2;
        if (s2 >= 0)
        {
          s3++;
          // Skips spaces in up to 9 positions after '='. A value that does not start with a quote
          // takes the numeric branch; a quoted value goes to GetAngleFromHeader.
          while (s3 < s2 + 10)
          {
            if (sFitsHeader[s3] != ' ')
              break;
            s3++;
          }
          if (sFitsHeader[s3] != '\'')
          {
            d = GetDoubleFromHeader(namStr);
            if (d > -9999)
            {
              if (hms)
                d = d / 24 * 2 * Math.PI;
              else
                d = d / 360 * 2 * Math.PI;
            }
          }
          else
          {
            d = GetAngleFromHeader(namStr, hms);
          }
        }
      }
      return d;
    }

    private double GetAngleFromHeader(string namStr, bool hms) /// result is always in Rads
    {
      int s = sFitsHeader.IndexOf(namStr, 0);
      if (s >= 0)
      {
        int s2 = sFitsHeader.IndexOf("=", s);
        if (s2 >= 0)
        {
          s2++;
          while (s2 < sFitsHeader.Length)
          {
            if (sFitsHeader[s2] == '\'')
              break;
            s2++;
          }
        }
        if (s2 < sFitsHeader.Length)
        {
          s2++; //move one char beyond the INITIAL QUOTE
          int e = s2;
          while (e < sFitsHeader.Length)
          {
            if (sFitsHeader[e] == '\'') { break; }
            e++;
          }
          if (e < sFitsHeader.Length)
          {
            string s3 = sFitsHeader.Substring(s2, e - s2);
            // Drops a leading '+' before converting; an empty quoted string is treated as malformed.
            if (s3.Length == 0) return -9999.98;
            if (s3[0] == '+')//because ConvertToDouble cannot deal with leading '+' sign
              s3 = s3.Substring(1);
            double d;
            if (hms)
              //convert to rads
              d = myUtils.Time2Rads(s3);
            else
              d = myUtils.Degs2Rads(s3);
            return d;
          }
        }
        return -9999.98;
      }
      return -9999.99;
    }
  }
}
