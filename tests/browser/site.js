// Shared by the browser tests: starts Debian's chromium through playwright-core and opens pages
// of the example site that tests/run started (SITE_URL).
const { chromium } = require('playwright-core');

const SITE_URL = process.env.SITE_URL || 'http://127.0.0.1:8080/';

async function launch() {
  return chromium.launch({
    executablePath: '/usr/bin/chromium',
    args: ['--headless', '--no-sandbox', '--disable-gpu', '--no-first-run', '--disable-background-networking',
      '--disable-component-update', '--disable-sync'],
  });
}

// Opens a page of the site and collects the page's script errors.
async function open(browser, path) {
  const page = await browser.newPage({ viewport: { width: 1200, height: 900 } });
  page.errors = [];
  page.on('pageerror', (e) => page.errors.push(e.message));
  await page.goto(new URL(path || '', SITE_URL).href);
  return page;
}

module.exports = { launch, open, SITE_URL };
