<?xml version="1.0" encoding="utf-8"?>
<!--
  Turns the main document part into index.html, and with a dividing mode into one more HTML page
  per part. Form1.Transform runs it with the parameters below and, when the main part has a
  relationships part, the Helper extension object (urn:convertor.helper). Each exsl:document
  element is split off into the file its href names by MultiOutput.MultiXmlTextWriter.
-->
<xsl:stylesheet version="1.0"
    xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:w="http://schemas.openxmlformats.org/wordprocessingml/2006/main"
    xmlns:r="http://schemas.openxmlformats.org/officeDocument/2006/relationships"
    xmlns:a="http://schemas.openxmlformats.org/drawingml/2006/main"
    xmlns:wp="http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"
    xmlns:v="urn:schemas-microsoft-com:vml"
    xmlns:exsl="http://exslt.org/common"
    xmlns:helper="urn:convertor.helper"
    exclude-result-prefixes="w r a wp v exsl helper">
  <xsl:output method="xml" omit-xml-declaration="yes"/>

  <!-- true: each section of the body goes into a page of its own -->
  <xsl:param name="DivideBySection" select="false()"/>
  <!-- the joined ids of the dividing styles: a body paragraph whose style id it contains starts a page -->
  <xsl:param name="DividingStyle" select="''"/>

  <xsl:variable name="body" select="/w:document/w:body"/>
  <xsl:variable name="dividers" select="$body/w:p[w:pPr/w:pStyle[contains($DividingStyle, @w:val)]]"/>
  <!-- a body element's section is named by the paragraph that ends it; the last section by '' -->
  <xsl:key name="section" match="w:body/*" use="generate-id((self::w:p[w:pPr/w:sectPr] | following-sibling::w:p[w:pPr/w:sectPr])[1])"/>

  <xsl:template match="/">
    <xsl:choose>
      <xsl:when test="$DivideBySection">
        <xsl:call-template name="page">
          <xsl:with-param name="nodes" select="/.."/>
          <xsl:with-param name="parts" select="$body/w:p[w:pPr/w:sectPr] | $body/w:sectPr"/>
        </xsl:call-template>
      </xsl:when>
      <xsl:otherwise>
        <xsl:call-template name="page">
          <xsl:with-param name="nodes" select="$body/*[not((self::w:p | preceding-sibling::w:p)[w:pPr/w:pStyle[contains($DividingStyle, @w:val)]])]"/>
          <xsl:with-param name="parts" select="$dividers"/>
        </xsl:call-template>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- One HTML page holding nodes, then a link to each of parts and, split off, its page. -->
  <xsl:template name="page">
    <xsl:param name="nodes"/>
    <xsl:param name="parts" select="/.."/>
    <xsl:param name="strTitle" select="'index'"/>
    <xsl:text disable-output-escaping="yes">&lt;!DOCTYPE html&gt;</xsl:text>
    <html>
      <head>
        <meta http-equiv="Content-Type" content="text/html; charset=utf-8"/>
        <title><xsl:value-of select="$strTitle"/></title>
        <link rel="stylesheet" type="text/css" href="styles.css"/>
      </head>
      <body>
        <xsl:apply-templates select="$nodes"/>
        <xsl:if test="$parts">
          <ul class="parts">
            <xsl:for-each select="$parts">
              <li><a href="{concat('part', position(), '.html')}"><xsl:call-template name="part-title"/></a></li>
            </xsl:for-each>
          </ul>
        </xsl:if>
        <xsl:if test="$nodes//w:footnoteReference | $nodes//w:endnoteReference"><hr/></xsl:if>
        <xsl:for-each select="$nodes//w:footnoteReference[function-available('helper:GetFootnoteText')]">
          <p class="footnote" id="footnote{@w:id}"><sup><xsl:value-of select="@w:id"/></sup><xsl:text> </xsl:text><xsl:value-of select="helper:GetFootnoteText(string(@w:id))"/></p>
        </xsl:for-each>
        <xsl:for-each select="$nodes//w:endnoteReference[function-available('helper:GetEndnoteText')]">
          <p class="endnote" id="endnote{@w:id}"><sup><xsl:number value="@w:id" format="i"/></sup><xsl:text> </xsl:text><xsl:value-of select="helper:GetEndnoteText(string(@w:id))"/></p>
        </xsl:for-each>
        <xsl:for-each select="$parts">
          <xsl:variable name="strPartTitle"><xsl:call-template name="part-title"/></xsl:variable>
          <exsl:document href="{concat('part', position(), '.html')}">
            <xsl:choose>
              <xsl:when test="$DivideBySection">
                <xsl:call-template name="page">
                  <xsl:with-param name="nodes" select="key('section', generate-id(self::w:p))"/>
                  <xsl:with-param name="strTitle" select="$strPartTitle"/>
                </xsl:call-template>
              </xsl:when>
              <xsl:otherwise>
                <!-- the dividing paragraph and what follows it up to the next one -->
                <xsl:call-template name="page">
                  <xsl:with-param name="nodes" select=". | following-sibling::*[not(self::w:p/w:pPr/w:pStyle[contains($DividingStyle, @w:val)]) and generate-id(preceding-sibling::w:p[w:pPr/w:pStyle[contains($DividingStyle, @w:val)]][1]) = generate-id(current())]"/>
                  <xsl:with-param name="strTitle" select="$strPartTitle"/>
                </xsl:call-template>
              </xsl:otherwise>
            </xsl:choose>
          </exsl:document>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>

  <!-- The name of the part that the current node starts or, for a section, ends. -->
  <xsl:template name="part-title">
    <xsl:choose>
      <xsl:when test="not($DivideBySection) and normalize-space(.) != ''"><xsl:value-of select="normalize-space(.)"/></xsl:when>
      <xsl:when test="$DivideBySection">Section <xsl:value-of select="position()"/></xsl:when>
      <xsl:otherwise>Part <xsl:value-of select="position()"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template match="w:pPr | w:rPr | w:sectPr | w:tblPr | w:tblGrid | w:trPr | w:tcPr | w:instrText | w:delText"/>

  <xsl:template match="w:p">
    <xsl:variable name="strStyle" select="string(w:pPr/w:pStyle/@w:val)"/>
    <xsl:variable name="iNumId" select="number(w:pPr/w:numPr/w:numId/@w:val)"/>
    <xsl:variable name="iLevel" select="sum(w:pPr/w:numPr/w:ilvl/@w:val)"/>
    <xsl:variable name="strListType">
      <xsl:if test="w:pPr/w:numPr/w:numId and function-available('helper:GetListInfo')">
        <xsl:value-of select="helper:GetListInfo($iNumId, $iLevel, 'type')"/>
      </xsl:if>
    </xsl:variable>
    <xsl:choose>
      <xsl:when test="$strListType = 'numbered'">
        <!-- each numbered paragraph is a one-item list that starts at its own number -->
        <ol start="{helper:GetListInfo($iNumId, $iLevel, 'start') + count(preceding-sibling::w:p[w:pPr/w:numPr[w:numId/@w:val = $iNumId and sum(w:ilvl/@w:val) = $iLevel]])}"
            type="{substring(substring-after('decimal1lowerLetteraupperLetterAlowerRomaniupperRomanI', helper:GetListInfo($iNumId, $iLevel, 'numType')), 1, 1)}"
            style="margin-top:0;margin-bottom:0;padding-left:{helper:GetListInfo($iNumId, $iLevel, 'ind') div 20}pt">
          <li class="{$strStyle}"><xsl:call-template name="paragraph-content"/></li>
        </ol>
      </xsl:when>
      <xsl:when test="$strListType = 'bullet'">
        <ul style="margin-top:0;margin-bottom:0;padding-left:{helper:GetListInfo($iNumId, $iLevel, 'ind') div 20}pt">
          <li class="{$strStyle}"><xsl:call-template name="paragraph-content"/></li>
        </ul>
      </xsl:when>
      <xsl:otherwise>
        <p class="{$strStyle}">
          <xsl:if test="$strStyle != '' and function-available('helper:GetBullettingDefinedInStyle')">
            <xsl:choose>
              <xsl:when test="helper:GetBullettingDefinedInStyle($strStyle)">&#8226; </xsl:when>
              <xsl:otherwise>
                <xsl:variable name="strNumber" select="helper:GetNumberingDefinedInStyle($strStyle)"/>
                <xsl:if test="$strNumber != ''"><xsl:value-of select="concat($strNumber, ' ')"/></xsl:if>
              </xsl:otherwise>
            </xsl:choose>
          </xsl:if>
          <xsl:call-template name="paragraph-content"/>
        </p>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- The leading space marks the content as mixed, so an indenting writer adds no white space
       between its runs; a browser drops it at the start of a line. -->
  <xsl:template name="paragraph-content">
    <xsl:text> </xsl:text>
    <xsl:apply-templates/>
    <xsl:if test="not(.//w:t[. != ''] | .//w:drawing | .//v:imagedata)">&#160;</xsl:if>
  </xsl:template>

  <xsl:template match="w:r">
    <xsl:variable name="strCss">
      <xsl:if test="w:rPr/w:b[not(@w:val = '0' or @w:val = 'false')]">font-weight:bold;</xsl:if>
      <xsl:if test="w:rPr/w:i[not(@w:val = '0' or @w:val = 'false')]">font-style:italic;</xsl:if>
      <xsl:if test="w:rPr/w:u[not(@w:val = 'none')]">text-decoration:underline;</xsl:if>
    </xsl:variable>
    <xsl:choose>
      <xsl:when test="($strCss != '' or w:rPr/w:rStyle) and (w:t | w:tab | w:br | w:footnoteReference | w:endnoteReference)">
        <span>
          <xsl:if test="w:rPr/w:rStyle"><xsl:attribute name="class"><xsl:value-of select="w:rPr/w:rStyle/@w:val"/></xsl:attribute></xsl:if>
          <xsl:if test="$strCss != ''"><xsl:attribute name="style"><xsl:value-of select="$strCss"/></xsl:attribute></xsl:if>
          <xsl:apply-templates/>
        </span>
      </xsl:when>
      <xsl:otherwise><xsl:apply-templates/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template match="w:br | w:cr"><br/></xsl:template>

  <xsl:template match="w:r/w:tab">
    <xsl:choose>
      <xsl:when test="function-available('helper:GetDefaultTabStops')">
        <span class="tab" style="display:inline-block;width:{helper:GetDefaultTabStops() div 20}pt">&#160;</span>
      </xsl:when>
      <xsl:otherwise><xsl:text> </xsl:text></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template match="w:hyperlink">
    <a>
      <xsl:choose>
        <xsl:when test="@r:id and function-available('helper:GetHyperlinkTarget')">
          <xsl:attribute name="href"><xsl:value-of select="helper:GetHyperlinkTarget(string(@r:id))"/></xsl:attribute>
        </xsl:when>
        <xsl:when test="@w:anchor">
          <xsl:attribute name="href"><xsl:value-of select="concat('#', @w:anchor)"/></xsl:attribute>
        </xsl:when>
      </xsl:choose>
      <xsl:apply-templates/>
    </a>
  </xsl:template>

  <!-- The comment keeps the anchor from being written as <a/>, which HTML reads as an open tag. -->
  <xsl:template match="w:bookmarkStart">
    <a id="{@w:name}"><xsl:comment/></a>
  </xsl:template>

  <xsl:template match="w:footnoteReference">
    <sup><a href="#footnote{@w:id}"><xsl:value-of select="@w:id"/></a></sup>
  </xsl:template>

  <xsl:template match="w:endnoteReference">
    <sup><a href="#endnote{@w:id}"><xsl:number value="@w:id" format="i"/></a></sup>
  </xsl:template>

  <xsl:template match="w:drawing">
    <xsl:if test="function-available('helper:ProcessImage')">
      <xsl:for-each select=".//a:blip[@r:embed | @r:link]">
        <img src="{helper:ProcessImage(string(@r:embed | @r:link))}" alt="{ancestor::w:drawing//wp:docPr/@descr}"
             width="{round(ancestor::w:drawing//wp:extent/@cx div 9525)}" height="{round(ancestor::w:drawing//wp:extent/@cy div 9525)}"/>
      </xsl:for-each>
    </xsl:if>
  </xsl:template>

  <xsl:template match="v:imagedata">
    <xsl:if test="function-available('helper:ProcessImage')">
      <img src="{helper:ProcessImage(string(@r:id))}"/>
    </xsl:if>
  </xsl:template>

  <xsl:template match="w:tbl">
    <table class="{w:tblPr/w:tblStyle/@w:val}">
      <xsl:apply-templates select="w:tr"/>
    </table>
  </xsl:template>

  <xsl:template match="w:tr">
    <tr><xsl:apply-templates select="w:tc"/></tr>
  </xsl:template>

  <xsl:template match="w:tc">
    <td>
      <xsl:if test="w:tcPr/w:gridSpan"><xsl:attribute name="colspan"><xsl:value-of select="w:tcPr/w:gridSpan/@w:val"/></xsl:attribute></xsl:if>
      <xsl:apply-templates/>
    </td>
  </xsl:template>
</xsl:stylesheet>
