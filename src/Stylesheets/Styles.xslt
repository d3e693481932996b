<?xml version="1.0" encoding="utf-8"?>
<!--
  Turns the styles part into styles.css. Form1.MakeCssFile runs it with the Helper extension
  object (urn:convertor.helper) and the ids of the four default styles. Each style gives one rule
  with its styleId as class name; the properties of the style it is based on come first.
-->
<xsl:stylesheet version="1.0"
    xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:w="http://schemas.openxmlformats.org/wordprocessingml/2006/main"
    xmlns:helper="urn:convertor.helper"
    exclude-result-prefixes="w helper">
  <xsl:output method="text"/>

  <xsl:param name="DefaultStyleParagraph" select="''"/>
  <xsl:param name="DefaultStyleRun" select="''"/>
  <xsl:param name="DefaultStyleTable" select="''"/>
  <xsl:param name="DefaultStyleNumbering" select="''"/>

  <xsl:key name="style" match="w:style" use="@w:styleId"/>

  <xsl:template match="/">
    <xsl:call-template name="rule">
      <xsl:with-param name="strSelector" select="'body, p'"/>
      <xsl:with-param name="style" select="w:styles/w:docDefaults"/>
    </xsl:call-template>
    <xsl:call-template name="rule">
      <xsl:with-param name="strSelector" select="'p'"/>
      <xsl:with-param name="style" select="key('style', $DefaultStyleParagraph)"/>
    </xsl:call-template>
    <xsl:call-template name="rule">
      <xsl:with-param name="strSelector" select="'span'"/>
      <xsl:with-param name="style" select="key('style', $DefaultStyleRun)"/>
    </xsl:call-template>
    <xsl:call-template name="rule">
      <xsl:with-param name="strSelector" select="'table'"/>
      <xsl:with-param name="style" select="key('style', $DefaultStyleTable)"/>
    </xsl:call-template>
    <xsl:call-template name="rule">
      <xsl:with-param name="strSelector" select="'ol, ul'"/>
      <xsl:with-param name="style" select="key('style', $DefaultStyleNumbering)"/>
    </xsl:call-template>
    <xsl:for-each select="w:styles/w:style">
      <xsl:call-template name="rule">
        <xsl:with-param name="strSelector" select="concat('.', @w:styleId)"/>
        <xsl:with-param name="style" select="."/>
      </xsl:call-template>
    </xsl:for-each>
  </xsl:template>

  <!-- One rule from the properties of style; none when style is empty. -->
  <xsl:template name="rule">
    <xsl:param name="strSelector"/>
    <xsl:param name="style"/>
    <xsl:if test="$style">
      <xsl:value-of select="$strSelector"/> { <xsl:apply-templates select="$style" mode="properties"/>}<xsl:text>&#10;</xsl:text>
    </xsl:if>
  </xsl:template>

  <xsl:template match="w:docDefaults" mode="properties">
    <xsl:apply-templates select="*/w:rPr/* | */w:pPr/*"/>
  </xsl:template>

  <xsl:template match="w:style" mode="properties">
    <xsl:apply-templates select="key('style', w:basedOn/@w:val)" mode="properties"/>
    <xsl:apply-templates select="w:rPr/* | w:pPr/*"/>
  </xsl:template>

  <!-- run properties -->
  <xsl:template match="w:rFonts">
    <xsl:choose>
      <xsl:when test="@w:asciiTheme and function-available('helper:GetThemeFont')">font-family:'<xsl:value-of select="helper:GetThemeFont(substring(@w:asciiTheme, 1, 5))"/>'; </xsl:when>
      <xsl:when test="@w:ascii">font-family:'<xsl:value-of select="@w:ascii"/>'; </xsl:when>
    </xsl:choose>
  </xsl:template>
  <xsl:template match="w:sz">font-size:<xsl:value-of select="@w:val div 2"/>pt; </xsl:template>
  <xsl:template match="w:b">font-weight:bold; </xsl:template>
  <xsl:template match="w:b[@w:val = '0' or @w:val = 'false']">font-weight:normal; </xsl:template>
  <xsl:template match="w:i">font-style:italic; </xsl:template>
  <xsl:template match="w:i[@w:val = '0' or @w:val = 'false']">font-style:normal; </xsl:template>
  <xsl:template match="w:u">text-decoration:underline; </xsl:template>
  <xsl:template match="w:u[@w:val = 'none']">text-decoration:none; </xsl:template>
  <xsl:template match="w:strike[not(@w:val = '0' or @w:val = 'false')]">text-decoration:line-through; </xsl:template>
  <xsl:template match="w:color[@w:val != 'auto']">color:#<xsl:value-of select="@w:val"/>; </xsl:template>
  <xsl:template match="w:caps[not(@w:val = '0' or @w:val = 'false')]">text-transform:uppercase; </xsl:template>

  <!-- paragraph properties, in twentieths of a point -->
  <xsl:template match="w:jc">
    <xsl:text>text-align:</xsl:text>
    <xsl:choose>
      <xsl:when test="@w:val = 'both' or @w:val = 'distribute'">justify</xsl:when>
      <xsl:when test="@w:val = 'start'">left</xsl:when>
      <xsl:when test="@w:val = 'end'">right</xsl:when>
      <xsl:otherwise><xsl:value-of select="@w:val"/></xsl:otherwise>
    </xsl:choose>
    <xsl:text>; </xsl:text>
  </xsl:template>
  <xsl:template match="w:pPr/w:spacing">
    <xsl:if test="@w:before">margin-top:<xsl:value-of select="@w:before div 20"/>pt; </xsl:if>
    <xsl:if test="@w:after">margin-bottom:<xsl:value-of select="@w:after div 20"/>pt; </xsl:if>
    <xsl:choose>
      <xsl:when test="@w:line and (@w:lineRule = 'auto' or not(@w:lineRule))">line-height:<xsl:value-of select="@w:line div 240"/>; </xsl:when>
      <xsl:when test="@w:line">line-height:<xsl:value-of select="@w:line div 20"/>pt; </xsl:when>
    </xsl:choose>
  </xsl:template>
  <xsl:template match="w:ind">
    <xsl:if test="@w:left | @w:start">margin-left:<xsl:value-of select="(@w:left | @w:start) div 20"/>pt; </xsl:if>
    <xsl:if test="@w:right | @w:end">margin-right:<xsl:value-of select="(@w:right | @w:end) div 20"/>pt; </xsl:if>
    <xsl:if test="@w:firstLine">text-indent:<xsl:value-of select="@w:firstLine div 20"/>pt; </xsl:if>
    <xsl:if test="@w:hanging">text-indent:-<xsl:value-of select="@w:hanging div 20"/>pt; </xsl:if>
  </xsl:template>
</xsl:stylesheet>
